/*
 * Builds textboxes as nine-slice frames from one skin texture. Init picks shaders and turns the
 * skin's corners, borders and middle into 0 to 1 UV rectangles; CreateTextboxWithSkin then makes
 * one quad per slice sized to the box and merges them into a single mesh. With useFillColor the
 * middle slice becomes a separate child drawn in fillColor with the fill shader. Without a skin
 * only a bare TextBox with a scaled area is made, and Init must run, as Start does when a skin is
 * set, before any skinned box is created.
 */
using UnityEngine;


public class TextboxController : MonoBehaviour {
	
	public Texture2D mainSkin;
	public int cornerSize;

	private Material material;

    public Shader customEdgeShader;
    public Shader customFillShader;

    private Shader currentEdgeShader;
    private Shader currentFillShader;

    public Color fillColor;

    public bool useFillColor;
    public string edgeShader = "Transparent/Cutout/Soft Edge Unlit";
    public string fillShader = "Mobile/Vertex Colored";

	private Rect[] uvsMain;
	private TextBox currentTextBox;
	
	private int partsOfImage;
	
	// Use this for initialization
	protected void Start () {
		if(mainSkin != null)
			Init();
	}
	
	public void Init()
	{
        if (useFillColor)
        {
            // With a fill color the middle slice is not merged, so only 8 parts are combined.
            partsOfImage = 8;
        }
        else
        {
            partsOfImage = 9;
        }

        if (customEdgeShader)
        {
            currentEdgeShader = customEdgeShader;
        }
        else
        {
            // Shader.Find looks up the named shader only when no custom one is assigned.
            currentEdgeShader = Shader.Find(edgeShader);
        }

        if (customFillShader)
        {
            currentFillShader = customFillShader;
        }
        else
        {
            currentFillShader = Shader.Find(fillShader);
        }

		material = new Material(currentEdgeShader);
		// Slices keep this index order: corners 0 to 3, borders 4 to 7, middle 8;
		// CreateTextboxWithSkin builds geometry by the same indices.
		uvsMain = new Rect[9];
		CreateSkin ();
	}
	
	private void CreateSkin()
	{
		//CORNERS
		//LEFT TOP
		uvsMain[0] = new Rect(0,mainSkin.height-cornerSize,cornerSize,cornerSize);
		
		//RIGHT TOP
		uvsMain[1] = new Rect(mainSkin.width-cornerSize,mainSkin.height-cornerSize,cornerSize,cornerSize);
		
		//LEFT BOTTOM
		uvsMain[2] = new Rect(0,0,cornerSize,cornerSize);
		
		//RIGHT BOTTOM
		uvsMain[3] = new Rect(mainSkin.width-cornerSize,0,cornerSize,cornerSize);
		
		//BORDERS
		//TOP
		uvsMain[4] = new Rect(cornerSize,mainSkin.height-cornerSize,mainSkin.width-cornerSize*2,cornerSize);
		
		//BOTTOM
		uvsMain[5] = new Rect(cornerSize,0,mainSkin.width-cornerSize*2,cornerSize);

		//LEFT
		uvsMain[6] = new Rect(0,cornerSize,cornerSize,mainSkin.height-cornerSize*2);
		
		//RIGHT
		uvsMain[7] = new Rect(mainSkin.width-cornerSize,cornerSize,cornerSize,mainSkin.height-cornerSize*2);
		
		//MIDDLE
		uvsMain[8] = new Rect(cornerSize,cornerSize,mainSkin.width-cornerSize*2,mainSkin.height-cornerSize*2);
		
		// Pixel rects are divided by texture size to give UV space; with a 64x64 skin and
		// cornerSize 16, the top-left corner (0,48,16,16) becomes (0,0.75,0.25,0.25).
		for(int i = 0; i < uvsMain.Length; i++)
		{
			uvsMain[i] = new Rect(uvsMain[i].x/mainSkin.width,
							uvsMain[i].y/mainSkin.height,
							uvsMain[i].width/mainSkin.width,
							uvsMain[i].height/mainSkin.height);
		}
	}
	
	public TextBox CreateTextbox(Rect size)
	{
		// Casting to int drops any fractional part.
		return CreateTextbox((int)size.x,(int)size.y,(int)size.width,(int)size.height);
	}
	
	public TextBox CreateTextbox(int x, int y, int width, int height)
	{
		if(mainSkin != null)
		{
			return CreateTextboxWithSkin(x,y,width,height);
		}
		else
		{
			return CreateTextboxWithoutSkin(x,y,width,height);
		}
	}
	
	public TextBox CreateTextboxWithSkin(int x, int y, int width, int height)
	{
		var gameObj = new GameObject("TextBox");
		gameObj.AddComponent<TextBox>();
		gameObj.GetComponent<TextBox>().SetArea(new Rect(x,y,width,height));
		
		// One shared material serves every box, so all skinned boxes use the same texture.
		material.mainTexture = mainSkin;
		
		gameObj.AddComponent<MeshFilter>();
		gameObj.AddComponent<MeshRenderer>();
		
		gameObj.renderer.material = material;
		
		var newMesh = new Mesh();
		
		CombineInstance[] combine = new CombineInstance[partsOfImage];

		// x and y are reset so quads are built from the local origin; the requested position
		// survives only in the TextBox's area.
		x = 0;
		y = 0;
		
		//MAIN

		for(int i = 0; i < uvsMain.Length; i++)
		{
			Vector3 topLeft = Vector3.zero;
			Vector3 topRight = Vector3.zero;
			Vector3 bottomLeft = Vector3.zero;
			Vector3 bottomRight = Vector3.zero;

			if(i == 0)
			{
				// Corner quads are cornerSize squares at the box's corners, borders stretch
				// between them and the middle fills the rest; width 200, height 100 and cornerSize
				// 16 make the middle span x 16 to 184 and y 16 to 84.
				topLeft = new Vector3(x,y + height,0);
				topRight = new Vector3(x + cornerSize,y + height,0);
				bottomLeft = new Vector3(x,y + height - cornerSize,0);
				bottomRight = new Vector3(x+cornerSize,y+ height - cornerSize,0);
			}
			else if(i == 1)
			{
				topLeft = new Vector3(x+ width - cornerSize,y + height,0);
				topRight = new Vector3(x+width,y + height,0);
				bottomLeft = new Vector3(x+ width - cornerSize,y + height - cornerSize,0);
				bottomRight = new Vector3(x+width,y+ height - cornerSize,0);
			}			
			else if(i == 2)
			{
				topLeft = new Vector3(x,y+ cornerSize,0);
				topRight = new Vector3(x + cornerSize,y+ cornerSize,0);
				bottomLeft = new Vector3(x,y,0);
				bottomRight = new Vector3(x+cornerSize,y,0);
			}	
			else if(i == 3)
			{
				topLeft = new Vector3(x+ width - cornerSize,y+ cornerSize,0);
				topRight = new Vector3(x+width,y+ cornerSize,0);
				bottomLeft = new Vector3(x+ width - cornerSize,y,0);
				bottomRight = new Vector3(x+width,y,0);
			}	
			else if(i == 4)
			{
				topLeft = new Vector3(x+cornerSize,y + height,0);
				topRight = new Vector3(x+ width- cornerSize,y + height,0);
				bottomLeft = new Vector3(x+cornerSize,y + height - cornerSize,0);
				bottomRight = new Vector3(x+ width- cornerSize,y+ height - cornerSize,0);
			}
			else if(i == 5)
			{
				topLeft = new Vector3(x+cornerSize,y+ cornerSize,0);
				topRight = new Vector3(x + width - cornerSize,y+ cornerSize,0);
				bottomLeft = new Vector3(x+cornerSize,y,0);
				bottomRight = new Vector3(x + width - cornerSize,y,0);
			}			
			else if(i == 6)
			{
				topLeft = new Vector3(x,y + height - cornerSize,0);
				topRight = new Vector3(x + cornerSize,y + height - cornerSize,0);
				bottomLeft = new Vector3(x,y + cornerSize,0);
				bottomRight = new Vector3(x+cornerSize,y+ cornerSize,0);
			}	
			else if(i == 7)
			{
				topLeft = new Vector3(x+ width - cornerSize,y + height - cornerSize,0);
				topRight = new Vector3(x+width,y + height - cornerSize,0);
				bottomLeft = new Vector3(x+ width - cornerSize,y + cornerSize,0);
				bottomRight = new Vector3(x+width,y+ cornerSize,0);
			}
			else if(i == 8)
			{
				topLeft = new Vector3(x+cornerSize,y + height - cornerSize,0);
				topRight = new Vector3(x+ width- cornerSize,y + height - cornerSize,0);
				bottomLeft = new Vector3(x+cornerSize,y+ cornerSize,0);
				bottomRight = new Vector3(x+ width- cornerSize,y+cornerSize,0);
			}
			
			Vector3[] vertices = {
				topLeft,
				topRight,
				bottomLeft,
				bottomRight
			};
			
			var mesh = new Mesh();
			
			mesh.vertices = vertices;
			
			// Unit-square corners, mapped below into this slice's UV rect; for the 64px example
			// the top-left slice's topRight (1,1) becomes (1*0.25+0, 1*0.25+0.75) = (0.25,1.0).
			topLeft = new Vector3(0,1,0);
			topRight = new Vector3(1,1,0);
			bottomLeft = new Vector3(0,0,0);
			bottomRight = new Vector3(1,0);
			
			Vector3[] temp = {
								topLeft,
								topRight,
								bottomLeft,
								bottomRight
							 };

			Vector2[] uvs = new Vector2[mesh.vertices.Length];

			for(int j = 0; j < uvs.Length; j++)
			{
				uvs[j] = new Vector2((temp[j].x)*uvsMain[i].width+uvsMain[i].x,(temp[j].y)*uvsMain[i].height+uvsMain[i].y);
			}

			mesh.uv = uvs;
			
			// Indices follow the vertex order topLeft 0, topRight 1, bottomLeft 2, bottomRight 3,
			// covering the quad with two triangles.
			int[] triangles =
				new int[] {
				3,2,1,
				1,2,0
			};
			
            mesh.triangles = triangles;

			mesh.RecalculateNormals();
            
            if (useFillColor && i == 8)
            {
                GameObject filler = new GameObject("Filler");
                filler.AddComponent<MeshFilter>();
                filler.AddComponent<MeshRenderer>();

                filler.GetComponent<MeshFilter>().mesh = mesh;
                filler.renderer.material = new Material(currentFillShader);
                filler.renderer.material.color = fillColor;
                
                filler.transform.parent = gameObj.transform;
            }
            else
            {
                // With useFillColor, combine has only 8 slots, so index 8 must take the filler
                // branch and never reach this one.
                combine[i].mesh = mesh;
                combine[i].transform = gameObj.transform.localToWorldMatrix;
            }
		}
		
		// The parts are merged into one mesh and then destroyed; the filler's middle mesh is kept
		// because it is not in combine.
		newMesh.CombineMeshes(combine);
		for(int i = 0; i < partsOfImage; i++)
			Destroy(combine[i].mesh);

        gameObj.GetComponent<MeshFilter>().mesh = newMesh;
		gameObj.renderer.enabled = true;
		
		return gameObj.GetComponent<TextBox>();
	}
	
	public TextBox CreateTextboxWithoutSkin(int x, int y, int width, int height)
	{
		var gameObj = new GameObject("TextBox");
		gameObj.AddComponent<TextBox>();
		// Each value is divided by 34.8; a width of 348 becomes 10.
		gameObj.GetComponent<TextBox>().SetArea(new Rect(x/34.8f,y/34.8f,width/34.8f,height/34.8f));
		
		return gameObj.GetComponent<TextBox>();
	}
}

using UnityEngine;

public class testOnPostRender : MonoBehaviour {

	public Material mat;
	// Use this for initialization
	void Start () {
	
		
	}
	
	// Update is called once per frame
	void Update () {
	    	
	}
	
	void OnRenderObject ()
	{
		if (!mat) {
			Debug.LogError("Please Assign a material on the inspector");
			return;
		}
		
	    // Push and Pop restore the matrices for whatever renders after this.
	    GL.PushMatrix();
	    mat.SetPass( 0 );
	    // After LoadOrtho, x and y run from 0 to 1 across the screen.
	    GL.LoadOrtho(); // this makes it possible to draw on screen using screen coordinators
	    GL.Begin( GL.TRIANGLE_STRIP ); // this starts the mesh draw
	    GL.Color( new Color( 0, 0, 0, 1 ) );
	    // The strip of four points makes a rectangle from x 0 to 0.25 and y 0.25 to 0.5.
	    GL.Vertex3( 0.25f, 0.5f, 0 );
	    GL.Vertex3( 0f, 0.5f, 0 );
	    GL.Vertex3( 0.25f, 0.25f, 0 );
	    GL.Vertex3( 0f, 0.25f, 0 );
	    GL.End();
	    
	    GL.PopMatrix();
	}
	
}

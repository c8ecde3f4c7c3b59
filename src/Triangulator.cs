/*
 * Splits a simple polygon into triangles by ear clipping: Triangulate repeatedly cuts off a corner
 * that Snip accepts and returns vertex indices, three per triangle. Area picks the vertex order so
 * the outline is walked counter-clockwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class Triangulator
	{
	  private List<Vector2> m_points = new List<Vector2>();
	  
	  public Triangulator (Vector2[] points)
	  {
	    m_points = new List<Vector2>(points);
	  }
	 
	  public int[] Triangulate()
	  {
	    List<int> indices = new List<int>();
	 
	    int n = m_points.Count;
	    if (n < 3)
	      return indices.ToArray();
	 
	    int[] V = new int[n];
	    // Signed shoelace area: a unit square listed (0,0),(1,0),(1,1),(0,1) gives 1 and keeps its
	    // order, while a negative area reverses the order.
	    if (Area() > 0)
	    {
	      for (int v = 0; v < n; v++)
	        V[v] = v;
	    }
	    else
	    {
	      for (int v = 0; v < n; v++)
	        V[v] = (n - 1) - v;
	    }
	 
	    int nv = n;
	    // Allows two full passes without finding an ear; when the budget runs out, the triangles
	    // found so far are returned.
	    int count = 2 * nv;
	    int m = 0;
	    for (int v = nv - 1; nv > 2; )
	    {
	      if ((count--) <= 0)
	        return indices.ToArray();
	 
	      int u = v;
	      if (nv <= u)
	        u = 0;
	      v = u + 1;
	      if (nv <= v)
	        v = 0;
	      int w = v + 1;
	      if (nv <= w)
	        w = 0;
	 
	      if (Snip(u, v, w, nv, V))
	      {
	        int a, b, c, s, t;
	        a = V[u];
	        b = V[v];
	        c = V[w];
	        indices.Add(a);
	        indices.Add(b);
	        indices.Add(c);
	        m++;
	        // The clipped middle vertex is removed by shifting later entries left, and the retry
	        // budget is reset for the smaller polygon.
	        for (s = v, t = v + 1; t < nv; s++, t++)
	          V[s] = V[t];
	        nv--;
	        count = 2 * nv;
	      }
	    }
	 
	    // Reversing the whole list flips each triangle's winding; the square above comes out as
	    // 3,2,1,1,0,3.
	    indices.Reverse();
	    return indices.ToArray();
	  }
	 
	  private float Area ()
	  {
	    int n = m_points.Count;
	    float A = 0.0f;
	    for (int p = n - 1, q = 0; q < n; p = q++)
	    {
	      Vector2 pval = m_points[p];
	      Vector2 qval = m_points[q];
	      A += pval.x * qval.y - qval.x * (pval.y);
	    }
	    return (A * 0.5f);
	  }
	 
	  private bool Snip (int u, int v, int w, int n, int[] V)
	  {
	    int p;
	    Vector2 A = m_points[V[u]];
	    Vector2 B = m_points[V[v]];
	    Vector2 C = m_points[V[w]];
	    // Rejects corners that turn clockwise or are collinear.
	    if (Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
	      return false;
	    for (p = 0; p < n; p++)
	    {
	      if ((p == u) || (p == v) || (p == w))
	        continue;
	      Vector2 P = m_points[V[p]];
	      if (InsideTriangle(A, B, C, P))
	        return false;
	    }
	    return true;
	  }
	 
	  private bool InsideTriangle (Vector2 A, Vector2 B, Vector2 C, Vector2 P)
	  {
	    float ax = C.x - B.x;
			float ay = C.y - B.y;
			float bx = A.x - C.x;
			float by = A.y - C.y;
			float cx = B.x - A.x;
			float cy = B.y - A.y;
			float apx = P.x - A.x;
			float apy= P.y - A.y;
			float bpx = P.x - B.x;
			float bpy = P.y - B.y;
			float cpx = P.x - C.x;
			float cpy = P.y - C.y;
	    
			float aCROSSbp = ax * bpy - ay * bpx;
			float cCROSSap = cx * apy - cy * apx;
			float bCROSScp = bx * cpy - by * cpx;
	      
			// A point lying on an edge counts as inside, because each test accepts zero.
			return ((aCROSSbp >= 0.0f)	&& (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
	  }
	}

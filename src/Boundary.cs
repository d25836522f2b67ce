/*
 * Clamping reads only the y of up and down and the x of left and right.
 */
using UnityEngine;

public class Boundary 
{
   public Vector3 up, down, left, right;

   public Boundary(Vector3 _up, Vector3 _down, Vector3 _left, Vector3 _right)
   {
      this.up = _up;
      this.down = _down;
      this.left = _left;
      this.right = _right;
   }
}

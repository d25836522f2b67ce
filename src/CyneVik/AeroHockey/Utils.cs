/*
 * Stateless helpers that are each called on their own; none depends on another. They cover bending
 * a reflected direction away from the axes and checking whether a touch is over UI. Others pull a
 * number from text, build a world rect for a RectTransform and destroy a transform's children. The
 * rest are small array utilities: slicing, removing or replacing an element, printing a grid and
 * counting downward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CyneVik.AeroHockey
{
    public static class Utils
    {
        public static Vector3 GetReflectVectorOffset(Vector3 reflectVector, float offset)
        {
            // Adding 180 moves Atan2's -180..180 result into 0..360, so each band below is a plain
            // interval.
            float ang = Mathf.Atan2(reflectVector.y, reflectVector.x) * Mathf.Rad2Deg;
            ang += 180f;

            // Each band spans offset degrees on either side of an axis direction. rangeUp covers
            // both ends of the 0/360 wrap.
            Vector2 rangeUp = new Vector2(offset, 360 - offset);
            Vector2 rangeRight = new Vector2(90 - offset, 90 + offset);
            Vector2 rangeDown = new Vector2(180 - offset, 180 + offset);
            Vector2 rangeLeft = new Vector2(270 - offset, 270 + offset);

            // Angles exactly on a band edge fail these strict comparisons and are left unchanged.
            if (ang < rangeUp.x)
            {
                ang = rangeUp.x;
            }
            else if (ang > rangeRight.x && ang < rangeRight.y)
            {
                // Snaps to the nearer band edge. For example, with offset 10 an angle of 95
                // becomes 100 and 85 becomes 80.
                ang = ang <= 90 ? rangeRight.x : rangeRight.y;
            }
            else if (ang > rangeDown.x && ang < rangeDown.y)
            {
                ang = ang <= 180 ? rangeDown.x : rangeDown.y;
            }
            else if (ang > rangeLeft.x && ang < rangeLeft.y)
            {
                ang = ang <= 270 ? rangeLeft.x : rangeLeft.y;
            }
            else if (ang > rangeUp.y)
            {
                ang = rangeUp.y;
            }

            // Worked trace: (1, 0.05) gives about 2.9 degrees, shifted to 182.9, pushed to 190
            // with offset 10, and returned as 10 degrees.
            ang -= 180f;

            var x = Mathf.Cos(Mathf.Deg2Rad * ang);
            var y = Mathf.Sin(Mathf.Deg2Rad * ang);

            // The result is a unit vector in the XY plane whatever the input's length, and z is
            // always 0.
            return new Vector3(x, y, 0);
        }

        public static bool IsNotUIClick()
        {
            // Reads the first touch, so it must only be called while Input.touchCount is at least
            // 1.
            return !EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
        }

        public static int ExtractNumber(string text)
        {
            // Takes the first run of digits, so "Goals 15" gives 15 and "-3" gives 3 because the
            // sign is not matched.
            Match match = Regex.Match(text, @"(\d+)");

            if (match == null)
                return 0;

            int result;
            // Returns 0 when no digits are found or when the digit run is too large for an int.
            return int.TryParse(match.Value, out result) ? result : 0;
        }

        public static Rect GetWorldRect(RectTransform rt, Vector2 scale)
        {
            var corners = new Vector3[4];
            // Unity fills the corners starting at bottom-left, so corners[0] is the bottom-left
            // corner.
            rt.GetWorldCorners(corners);
            // Get any corner, which is entirely irrelevant for less-than-90-degree rotations as is the case here
            var bottomLeftCorner = corners[0];
            // The size comes from the local rect times the caller's scale, not from the corners,
            // so the caller must pass the scale that applies in world space.
            var sizeDelta = new Vector2(scale.x * rt.rect.size.x, scale.y * rt.rect.size.y);
            return new Rect(bottomLeftCorner, sizeDelta);
        }

        public static void ClearTransform(Transform parentTransform)
        {
            // Children are copied into a list first because destroying them while enumerating the
            // transform would change the sequence being iterated.
            var lstChildTransforms = parentTransform.Cast<Transform>().ToList();
            foreach (var childTransform in lstChildTransforms)
            {
                // DestroyImmediate removes each child at once, so the parent has no children when
                // the method returns.
                UnityEngine.Object.DestroyImmediate(childTransform.gameObject);
            }
        }

        public static T[] Slice<T>(T[] arr, int indexFrom, int indexTo)
        {
            if (indexFrom > indexTo)
            {
                throw new ArgumentOutOfRangeException("indexFrom is bigger than indexTo!");
            }

            // indexTo is exclusive, so Slice(a, 2, 5) copies a[2], a[3] and a[4]. Array.Copy
            // throws if the range runs past the array end.
            int length = indexTo - indexFrom;
            T[] result = new T[length];
            Array.Copy(arr, indexFrom, result, 0, length);

            return result;
        }

        public static void DebugOutputGrid<T>(T[,] grid)
        {
            string textString = String.Empty;
            // Prints one text line per second-dimension index, with the first dimension running
            // across each line.
            for (int h = 0; h < grid.GetLength(1); h++)
            {
                for (int w = 0; w < grid.GetLength(0); w++)
                {
                    textString += grid[w, h] + ",";
                }
                textString += "\n";
            }
            Debug.Log(textString);
        }

        public static T[] ExceptElement<T>(this T[] arr, int idx)
        {
            // Requires a non-empty array and idx in 0..Length-1. For example, removing idx 1 from
            // {a,b,c} copies a, then shifts c into slot 1, giving {a,c}.
            T[] result = new T[arr.Length - 1];

            if (idx > 0)
                Array.Copy(arr, result, idx);

            if (idx < arr.Length - 1)
                Array.Copy(arr, idx + 1, result, idx, arr.Length - idx - 1);

            return result;
        }

        public static T[] ReplaceElement<T>(this T[] arr, int idx, T elem)
        {
            // Works on a copy, so the caller's array keeps its old element.
            T[] result = new T[arr.Length];

            Array.Copy(arr, result, arr.Length);
            result[idx] = elem;

            return result;
        }

        public static IEnumerable<int> ReverseRange(int start, int count)
        {
            // Yields count values downward from start, so (5, 3) gives 5, 4, 3. A count of 0 or
            // less yields nothing.
            for (var i = 0; i < count; i++)
            {
                yield return start;
                start--;
            }
        }
    }
}

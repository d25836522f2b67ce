/*
 * Holds note text shown in the inspector as a text area of 5 to 50 lines.
 */
using UnityEngine;

public class ReadMe_Box : MonoBehaviour
{
    [TextArea( 5, 50 )]
    public string Text;
}

/*
 * Only a static flag, popshow, which no code here sets or reads.
 */
using UnityEngine;

public class PopupScript : MonoBehaviour
{
    public static bool popshow;
}

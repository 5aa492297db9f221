/*
 * Adds the drawing ActionKit field to the partial MemoryViewController.
 */
using UnityEngine;
using WFrame;
using DragonBones;

public partial class MemoryViewController : BaseView
{
    [Space(10)]
    public ActionKit kitDrawing;
}

/*
 * Binds a stone's two graphs and two transitions by index once its package item loads. contactBox
 * is recomputed from contactNode's corners on every read, so it tracks the stone while moveAni
 * runs. playBoom detaches and disposes the node once the burst finishes.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace EducationUI
{
    /// <summary>
    /// A stone of the falling-stone space skill: it falls (moveAni), then bursts (boomAni) and removes
    /// itself; contactBox is its hit area in its parent's space.
    /// </summary>
    public class FallingStoneNode : GComponent
    {
        public GGraph stoneNode;
        public GGraph contactNode;
        public Transition moveAni;
        public Transition boomAni;

        public const string URL = "ui://i5c3g3lsoqmctadj3b";

        public static FallingStoneNode CreateInstance()
        {
            return (FallingStoneNode)UIPackage.CreateObject("EducationUI", "FallingStoneNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            stoneNode = (GGraph)GetChildAt(0);
            contactNode = (GGraph)GetChildAt(1);
            moveAni = GetTransitionAt(0);
            boomAni = GetTransitionAt(1);
        }

        public Rect contactBox
        {
            get
            {
                Vector2 p0 = contactNode.TransformPoint(Vector2.zero, parent);
                Vector2 p1 = contactNode.TransformPoint(contactNode.size, parent);
                // Min and Abs keep the width and height positive when a flip reverses the corners.
                // If (0,0) maps to (120,40) and the size corner maps to (90,60), the box is at x
                // 90, y 40, and measures 30 by 20.
                return new Rect(Mathf.Min(p0.x, p1.x), Mathf.Min(p0.y, p1.y), Mathf.Abs(p1.x - p0.x), Mathf.Abs(p1.y - p0.y));
            }
        }

        public void playMove(PlayCompleteCallback callback)
        {
            moveAni.Play(callback);
        }

        public void playBoom()
        {
            boomAni.Play(() =>
            {
                // The node may already be off its parent when the burst ends; the check skips
                // removal then.
                if (parent != null)
                {
                    parent.RemoveChild(this, true);
                }
            });
        }
    }
}

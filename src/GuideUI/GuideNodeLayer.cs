using FairyGUI;
using FairyGUI.Utils;
using GameLib.NotificationCenter;
using UnityEngine;

namespace GuideUI
{
	/// <summary>
	/// Full-screen layer over the game while a guide runs: a dim background, the NPC's dialog text,
	/// the pointing hand and a mask that takes every tap except inside the area the step points to.
	/// A tap on the mask posts "TouchGuideLayerMaskNotification" (and
	/// "GuideStepInTouchBlockButtonNotification"); while TouchStatus is Block every tap is swallowed.
	/// </summary>
	public class GuideNodeLayer : GComponent
	{
		public Controller npcLocation;
		public GGraph bgGuideNode;
		public GGraph maskTop;
		public GGraph maskBottom;
		public GGraph maskLeft;
		public GGraph maskRight;
		public GTextField npcTextLabel;
		public GImage npcArrow;
		public GuideGesturesNode guideGesture;
		public GesturesEffectNode gestureEffectNode;
		public GGraph blockNode;
		public Transition showIn;
		public Transition showOut;

		public const string URL = "ui://8zd6mgzzqu4x3";

		// === START OF YOUR CODE AREA === //
		private bool _hasInput;

		public GuideNodeLayerTouchStatus TouchStatus
		{
			set { blockNode.visible = value == GuideNodeLayerTouchStatus.Block; }
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			// Only the mask parts and the block node take taps; the hole between the mask parts
			// lets them through to the game.
			opaque = false;
			bgGuideNode.touchable = false;
			npcTextLabel.touchable = false;
			npcArrow.touchable = false;
			guideGesture.touchable = false;
			gestureEffectNode.touchable = false;
			maskTop.onClick.Add(onMaskClick);
			maskBottom.onClick.Add(onMaskClick);
			maskLeft.onClick.Add(onMaskClick);
			maskRight.onClick.Add(onMaskClick);
			guideGesture.layerNode = this;
			blockNode.visible = false;
		}

		private void onMaskClick()
		{
			NotificationCenter.Default.Post("TouchGuideLayerMaskNotification");
			NotificationCenter.Default.Post("GuideStepInTouchBlockButtonNotification");
		}

		/// <summary>
		/// A step starts: the layer shows with its background and a closed mask, no hand and no text.
		/// </summary>
		public void SetBackgroundVisible()
		{
			visible = true;
			bgGuideNode.SetSize(width, height);
			SetHole(new Rect(0, 0, 0, 0));
			guideGesture.HadGestures = false;
			guideGesture.HadEffect = false;
			gestureEffectNode.visible = false;
			npcTextLabel.visible = false;
			npcArrow.visible = false;
			TouchStatus = GuideNodeLayerTouchStatus.Normal;
		}

		/// <summary>
		/// Opens the mask over rect (in this layer's space) and closes it everywhere else.
		/// </summary>
		private void SetHole(Rect rect)
		{
			float xMin = Mathf.Clamp(rect.xMin, 0, width);
			float xMax = Mathf.Clamp(rect.xMax, xMin, width);
			float yMin = Mathf.Clamp(rect.yMin, 0, height);
			float yMax = Mathf.Clamp(rect.yMax, yMin, height);
			// A closed mask: the top part covers everything.
			if (xMax <= xMin || yMax <= yMin)
			{
				xMin = xMax = 0;
				yMin = yMax = height;
			}
			maskTop.SetXY(0, 0);
			maskTop.SetSize(width, yMin);
			maskBottom.SetXY(0, yMax);
			maskBottom.SetSize(width, height - yMax);
			maskLeft.SetXY(0, yMin);
			maskLeft.SetSize(xMin, yMax - yMin);
			maskRight.SetXY(xMax, yMin);
			maskRight.SetSize(width - xMax, yMax - yMin);
		}

		private Rect RectInLayer(GObject obj)
		{
			Vector2 p0 = obj.TransformPoint(Vector2.zero, this);
			Vector2 p1 = obj.TransformPoint(obj.size, this);
			return new Rect(Mathf.Min(p0.x, p1.x), Mathf.Min(p0.y, p1.y), Mathf.Abs(p1.x - p0.x), Mathf.Abs(p1.y - p0.y));
		}

		public void PlayGesturesNode(string gesturesTypeString, bool hadGestures, bool hadEffect)
		{
			guideGesture.HadGestures = hadGestures;
			guideGesture.HadEffect = hadEffect;
			switch (gesturesTypeString)
			{
				case GesturesTypeString.Left:
					guideGesture.PlayLeftAnimation();
					break;
				case GesturesTypeString.LeftOblique:
					guideGesture.PlayLeftObliqueAnimation();
					break;
				case GesturesTypeString.Right:
					guideGesture.PlayRightAnimation();
					break;
				case GesturesTypeString.Down:
					guideGesture.PlayDownAnimation();
					break;
				default:
					guideGesture.PlayTopAnimation();
					break;
			}
		}

		/// <summary>
		/// The hand points at the centre of targetObj, taps pass through areaObj only, and the ripple
		/// marks bgAreaObj.
		/// </summary>
		public void PointToTarget(GObject targetObj, GObject areaObj, GObject bgAreaObj, bool hadAni)
		{
			guideGesture.xy = targetObj.TransformPoint(targetObj.size * 0.5f, this);
			SetHole(RectInLayer(areaObj));
			Rect bgArea = RectInLayer(bgAreaObj);
			gestureEffectNode.xy = bgArea.position;
			gestureEffectNode.SetSize(bgArea.width, bgArea.height);
			gestureEffectNode.visible = true;
			if (hadAni)
			{
				guideGesture.PlayAnimation();
			}
			else
			{
				guideGesture.PlayStopAni();
			}
		}

		/// <summary>
		/// The hand slides to the centre of targetObj in half a second, then ripples there.
		/// </summary>
		public void RunMoveAnimation(GObject targetObj)
		{
			Vector2 target = targetObj.TransformPoint(targetObj.size * 0.5f, this);
			guideGesture.CreateSequence(true)
				.Append(guideGesture.DoTweenMove(target, 0.5f, true))
				.AppendCallback(guideGesture.MoveEffectEvent);
		}

		public void ReloadNPCDialogText(string text, string location, bool hasInput)
		{
			npcLocation.selectedPage = location;
			npcTextLabel.text = Common.LocalizedStringForKey(text);
			_hasInput = hasInput;
			npcArrow.visible = npcTextLabel.visible && _hasInput;
		}

		/// <summary>
		/// The dialog waits hidden at location until PlayShowInAnimation.
		/// </summary>
		public void NPCDialogAnimationPrepare(string location)
		{
			npcLocation.selectedPage = location;
			npcTextLabel.visible = false;
			npcArrow.visible = false;
		}

		public void PlayShowInAnimation(PlayCompleteCallback callback)
		{
			visible = true;
			npcTextLabel.visible = true;
			npcArrow.visible = _hasInput;
			showIn.Play(callback);
		}

		public void PlayShowOutAnimation(string location, PlayCompleteCallback callback)
		{
			npcLocation.selectedPage = location;
			showOut.Play(() =>
			{
				npcTextLabel.visible = false;
				npcArrow.visible = false;
				if (callback != null)
				{
					callback();
				}
			});
		}
		// === END OF YOUR CODE AREA === //

		public static GuideNodeLayer CreateInstance()
		{
			return (GuideNodeLayer)UIPackage.CreateObject("GuideUI", "GuideNodeLayer");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			npcLocation = GetControllerAt(0);
			bgGuideNode = (GGraph)GetChildAt(0);
			maskTop = (GGraph)GetChildAt(1);
			maskBottom = (GGraph)GetChildAt(2);
			maskLeft = (GGraph)GetChildAt(3);
			maskRight = (GGraph)GetChildAt(4);
			npcTextLabel = (GTextField)GetChildAt(5);
			npcArrow = (GImage)GetChildAt(6);
			guideGesture = (GuideGesturesNode)GetChildAt(7);
			gestureEffectNode = (GesturesEffectNode)GetChildAt(8);
			blockNode = (GGraph)GetChildAt(9);
			showIn = GetTransitionAt(0);
			showOut = GetTransitionAt(1);
		}
	}
}

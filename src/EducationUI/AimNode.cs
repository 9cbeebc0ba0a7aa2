/*
 * Drives a looping Spine effect through a four-state cycle: None hides it, ShowIn plays "ui1"
 * once, Standby loops "ui2" for two seconds, and ShowOut plays "ui3" once before returning to
 * None. The status setter starts each state's animation and resets the timer. The per-frame
 * updateStatus adds up frame time and moves to the next state once the state's wait has passed. So
 * a single showIn call runs the whole cycle without further calls.
 */
using FairyGUI;
using FairyGUI.Utils;
using Spine.Unity;
using UnityEngine;

namespace EducationUI {
	public class AimNode : GComponent {

		public const string URL = "ui://i5c3g3lsg0w8tadj5f";

		private SkeletonAnimation _sa;
		private float _delay;
		private float _curDelay;
		private AimNodeStatus _status;
		public GGraph saNode;

		public AimNodeStatus status {
			get {
				return _status;
			}
			set {
				// Assigning the current state is ignored, so calling showIn during ShowIn does not
				// restart the intro.
				if (_status == value) return;
				_status = value;

				if (_status == AimNodeStatus.ShowIn) {
					_curDelay = 0f;
					saNode.visible = true;
					// The value returned by setAnimation becomes the wait before Standby; if it
					// returns 0.5, Standby begins on the first frame where the summed deltaTime
					// reaches 0.5.
					_delay = _sa.setAnimation ("ui1", false);
				} else if (_status == AimNodeStatus.Standby) {
					_curDelay = 0f;
					saNode.visible = true;
					_sa.setAnimation ("ui2", true);
					_delay = 2f;
				} else if (_status == AimNodeStatus.ShowOut) {
					_curDelay = 0;
					saNode.visible = true;
					_delay = _sa.setAnimation ("ui3", false);
				} else if (_status == AimNodeStatus.None) {
					saNode.visible = false;
				}
			}
		}

		public override void Dispose () {
			Timers.inst.Remove (updateStatus);
			base.Dispose ();
		}

		public override void ConstructFromResource () {
			base.ConstructFromResource ();
			_sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph ("eft_ui_733", 2, saNode)	;
			_sa.setAnimation ("ui3", false);
			saNode.visible = false;
			status = AimNodeStatus.None;
			// The update hook is added here and removed in Dispose.
			Timers.inst.AddUpdate (updateStatus);
		}

		/// <summary>
		/// Time left over in a frame is not carried into the next state, because each transition
		/// resets _curDelay to zero.
		/// </summary>
		private void updateStatus (object param = null) {
			if (_status == AimNodeStatus.None) return;
			if (_status == AimNodeStatus.ShowIn) {
				_curDelay += UnityEngine.Time.deltaTime;
				if (_curDelay >= _delay) {
					status = AimNodeStatus.Standby;
				}
			} else if (_status == AimNodeStatus.Standby) {
				_curDelay += Time.deltaTime;
				if (_curDelay >= _delay) {
					status = AimNodeStatus.ShowOut;
				}
			} else if (_status == AimNodeStatus.ShowOut) {
				_curDelay += UnityEngine.Time.deltaTime;
				if (_curDelay >= _delay) {
					status = AimNodeStatus.None;
				}
			}
		}

		public void showIn () {
			status = AimNodeStatus.ShowIn;
		}

		public new static AimNode CreateInstance () {
			return (AimNode)UIPackage.CreateObject ("EducationUI", "AimNode");
		}

		public override void ConstructFromXML (XML xml) {
			base.ConstructFromXML (xml);
			saNode = (GGraph)GetChildAt (0);
		}
	}
}

/*
 * Checks once per second whether a guide step should start. It asks checkAction handlers through a
 * ref flag and posts the notification only if a handler sets the flag, no guide is running, and
 * the guide is not yet complete. Once the guide is complete, update does nothing.
 */
using GameLib.NotificationCenter;

namespace EducationUI {
	public class EducationGuideObject {
		public event OnEducationGuideCheck checkAction;
		private float _delay = 1f;
		private float _currentDelay;
		private bool _complete;
		private int _guideId;
		private string _checkNotification;

		public void start (int guideId, string checkNotification, OnEducationGuideCheck resultCallback = null) {
			_guideId = guideId;
			_checkNotification = checkNotification;
			_complete = DataHandler<GuideDataHandler>.Instance.GetGuideComplete (_guideId);
			if (resultCallback != null) {
				checkAction += resultCallback;
			}
		}

		public void stop () {
			_checkNotification = null;
			checkAction = null;
		}

		public void update (float dt) {
			if (_complete) return;
			_currentDelay += dt;
			if (_currentDelay < _delay) return;
			_currentDelay = 0f;
			bool result = false;
			if (checkAction != null) {
				// All handlers share one ref flag, so a later handler can overwrite an earlier
				// one's answer.
				checkAction (ref result);
			}
			// After stop clears the handlers, the flag stays false and nothing is posted.
			if (!result) return;
			if (DataHandler<GuideDataHandler>.Instance.IsGuiding) return;
			_complete = DataHandler<GuideDataHandler>.Instance.GetGuideComplete (_guideId);
			if (_complete) return;
			NotificationCenter.Default.Post (_checkNotification);
		}
	}
}

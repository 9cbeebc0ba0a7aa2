using FairyGUI;

namespace CommonUI
{
    /// <summary>
    /// Notice with a title, a text and an OK button, plus a cancel button when a cancel event is
    /// given. OK runs okEvent; cancel, the close button and the back key run cancelEvent. Either runs
    /// once, as the window starts closing.
    /// </summary>
    public class SimpleAlertWindow : PopupWindow<SimpleAlertMainNode>
    {
        private BaseUISource _uiSource;
        private string _title;
        private string _content;
        private AlertWindowOkEvent _okEvent;
        private AlertWindowOkEvent _cancelEvent;
        private bool _answered;

        public SimpleAlertWindow(string title, string content, AlertWindowOkEvent okEvent = null, AlertWindowOkEvent cancelEvent = null)
        {
            _uiSource = new BaseUISource(true, "CommonUI");
            AddUISource(_uiSource);
            PackageName = "CommonUI";
            ResourceName = "SimpleAlertMainNode";
            _title = title;
            _content = content;
            _okEvent = okEvent;
            _cancelEvent = cancelEvent;
        }

        /// <summary>
        /// False when the player must answer: no close button, and the back key leaves it open.
        /// </summary>
        public bool CheckPopup
        {
            get { return CanAppQuit; }
            set { CanAppQuit = value; }
        }

        public GButton ConfirmButton
        {
            get { return mainNode.adapterNode.confirmButton; }
        }

        public override void Dispose()
        {
            _uiSource.RemovePackage();
            base.Dispose();
        }

        protected override void OnInit()
        {
            base.OnInit();
            mainNode.adapterNode.titleLabel.text = _title;
            mainNode.adapterNode.contentLabel.text = _content;
            mainNode.adapterNode.confirmButton.onClick.Add(confirmEvent);
            mainNode.adapterNode.cancelButton.onClick.Add(CloseBtnEvent);
            mainNode.adapterNode.cancelButton.visible = _cancelEvent != null;
            mainNode.adapterNode.closeButton.visible = CheckPopup;
        }

        private void confirmEvent()
        {
            if (_answered)
                return;
            _answered = true;
            ClosePopupWindow(ClosePopupTriggerGuide, true);
            if (_okEvent != null)
                _okEvent();
        }

        public override void CloseBtnEvent()
        {
            if (_answered)
                return;
            _answered = true;
            base.CloseBtnEvent();
            if (_cancelEvent != null)
                _cancelEvent();
        }
    }
}

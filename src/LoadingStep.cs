/// <summary>
/// The loading screen's steps; they run in this order (LoadingNode adds 1 to move on).
/// </summary>
public enum LoadingStep
{
    StepNone,
    StepInitSDK,
    StepLoadInitAsset,
    StepShowLabel,
    StepCheckLocalData,
    StepLogin,
    StepCheckGuide,
    StepCheckLoadingDialogue,
    StepInitScene,
    StepReplaceScene,
    StepFinish,
}

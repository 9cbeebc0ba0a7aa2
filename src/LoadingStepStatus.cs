/// <summary>
/// State of the current loading step. Values start at 1, so a new node's zero value is no state.
/// </summary>
public enum LoadingStepStatus
{
    LoadingStepBegin = 1,
    LoadingStepWaiting,
    LoadingStepComplete,
}

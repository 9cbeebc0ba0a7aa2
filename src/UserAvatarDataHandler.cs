/// <summary>
/// Avatar loads. A load made with AutoDelete hands itself back here once its result is delivered,
/// and its callback is dropped.
/// </summary>
public sealed class UserAvatarDataHandler : ConfigHandler<UserAvatarDataHandler>
{
    protected override void OnInit()
    {
        _configRelativeURL = null;
    }

    public void RemoveAvatarTextureCallBack(UserAvatarData data)
    {
        data.RemoveAvatarTexture();
    }
}

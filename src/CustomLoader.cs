/*
 * FairyGUI loader that first tries the URL as a Resources texture path and then tries
 * CacheUtils.AddImageTexture. It reports failure only when both return null.
 */
using UnityEngine;
using FairyGUI;

public class CustomLoader : GLoader
{
	 protected override void LoadExternal()
     {
         Texture2D tex = (Texture2D)Resources.Load(url, typeof(Texture2D));
         if (tex != null)
         {
             onExternalLoadSuccess(new NTexture(tex));
             return;
         }
         tex = SingletonData<CacheUtils>.Instance.AddImageTexture(url);
         if (tex != null)
         {
             onExternalLoadSuccess(new NTexture(tex));
             return;
         }
         onExternalLoadFailed();
    }

	/// <summary>
	/// Left empty, so the loader itself frees nothing when it drops a texture from either source.
	/// </summary>
	protected override void FreeExternal(NTexture texture)
	{

	}
}

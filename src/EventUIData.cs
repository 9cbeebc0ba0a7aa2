/*
 * Display-side companion of an EventData. The constructor caches the event's id, the ObjectConfig
 * looked up by the config key, a localized title and a normalized FairyGUI shadow icon URL, then
 * links itself back through eventData.uiData.
 */
using System;
using XLua;

using FairyGUI;
using UnityEngine;

[CSharpCallLua]
public class EventUIData
{
    public const String EventTypeNameMain = "main";
    public const String EventTypeNameParis = "paris";

    private EducationData mainData;
    public EventData eventData;
    private Int32 id;
    public String idString;
    public String name;
    public ObjectConfig objectConfig;
    public String shadowUrl;
    public EventUIData(EventData eventData, EducationData mainData)
    {
        this.mainData = mainData;
        this.eventData = eventData;
        id = eventData.id;
        idString = id.ToString();
        // eventData.config must be set before construction, since its Key selects the object
        // config whose Title becomes name.
        objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(this.eventData.config.Key);
        name = Common.LocalizedStringForKey(objectConfig.Title, true);
        // This back-reference lets code holding the EventData reach this UI data.
        this.eventData.uiData = this;

        shadowUrl = UIPackage.NormalizeURL("ui://CommonUI/City" + id + "ShadowIcon");
    }

    public void updateValue()
    {
        
    }
}

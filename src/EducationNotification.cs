/// <summary>
/// String keys for education-scene notifications, each value equal to its field name. The inline
/// comments describe what each one marks: quick buy and place, taps on the speed and shop buttons,
/// disaster merging, drag start and end, the start, stay and completion of a disaster output cycle,
/// skill activation, gem taps and purchase results in the prop and shop windows, entering event
/// scenes or windows, and touches on houses, disasters and the level button. As const strings,
/// their values are compiled into the code that uses them.
/// </summary>
public class EducationNotification
{
    public const string QuickBuyNotification = "QuickBuyNotification";//一键购买并放置
    public const string SpeedBtnNotification = "SpeedBtnNotification";//点击加速按钮
    public const string ShopBtnNotification = "ShopBtnNotification";//点击商城按钮
    public const string FoodCompoundSuccessNotification = "FoodCompoundSuccessNotification";//灾害合成灾害
	public const string FoodStartDragNotification = "FoodStartDragNotification";//开始拖动灾害
	public const string FoodStopDragNotification = "FoodStopDragNotification";//结束拖动灾害
	public const string FoodStartCircleNotification = "FoodStartCircleNotification";//开始一个灾害出菜周期
	public const string FoodStartStayNotification = "FoodStartStayNotification";//灾害停留了时间
	public const string FoodGetCirleOutputNotification = "FoodGetCirleOutputNotification";//一个灾害出菜周期完成
	public const string FoodActivatePrepareOverNotification = "FoodActivatePrepareOverNotification";//灾害技能激活条完成
	public const string FoodActivateStayNotification = "FoodActivateStayNotification";//灾害技能激活停留结束
	public const string PropWindowTapGemNotification = "PropWindowTapGemNotification";//点击道具窗口中钻石图标
	public const string ShopWindowTapChefGemNotification = "ShopWindowTapChefGemNotification";//点击商店窗口中的钻石购买厨师
	public const string ShopWindowBuyFoodSuccessNotification = "ShopWindowBuyFoodSuccessNotification";//购买了灾害
	public const string ShopWindowBuyChefSuccessNotification = "ShopWindowBuyChefSuccessNotification";//购买厨师成功
	public const string ShopWindowBuyChefFailNotification = "ShopWindowBuyChefFailNotification";//购买厨师失败
	public const string GoEventSceneNotification = "GoEventSceneNotification";//进入二级场景
	public const string GoEventWindowNotification = "GoEventWindowNotification";//进入一级场景
	public const string TouchHouseNotification = "TouchHouseNotification";//点击了房屋
	public const string TouchDisasterNotification = "TouchDisasterNotification";//点击了灾害
	public const string TouchLevelBtnNotification = "TouchLevelBtnNotification";//点击灾害等级按钮
}

/// <summary>
/// unit自身图像状态,extraBody
/// </summary>
public class UnitGraphBody{}

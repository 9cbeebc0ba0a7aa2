/*
 * Plain data holder: a menu cell type and its related records.
 */
namespace EducationUI
{
	public class MenuUIData
	{
		public MenuCellNodeType type;

		public DisasterData disasterData;

		public EventData eventData;

		public HumanData humanData;

		public ShopProductConfig shopProductConfig;
	}
}

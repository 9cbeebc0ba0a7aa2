/// <summary>
/// UI side of the walking people, made with the education data when the scene starts.
/// </summary>
public class HumanUIData
{
    public HumanData humanData;
    private EducationData mainData;

    public HumanUIData(HumanData humanData, EducationData mainData)
    {
        this.humanData = humanData;
        this.mainData = mainData;
    }
}

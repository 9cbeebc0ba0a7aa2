/// <summary>
/// Facebook Graph API queries and paging.
/// </summary>
public static class GraphUtil
{
    /// <summary>
    /// The next page's URL from a paged result ({"paging": {"next": url}}), or null on the last page.
    /// </summary>
    public static string DeserializeNextURL(object data)
    {
        return ObjectConvert.toDictionary(data).dictionaryValue("paging").stringValue("next");
    }

    /// <summary>
    /// Query for a user's profile picture of about the given size.
    /// </summary>
    public static string GetPictureQuery(string userId, int width, int height)
    {
        return string.Format("/{0}/picture?width={1}&height={2}", userId, width, height);
    }
}

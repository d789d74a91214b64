using SimpleJSON;

/// <summary>
/// Product sold through Facebook payments, found by its Facebook product key.
/// </summary>
public class FBProduct : IAPProduct
{
    public FBProduct(JSONNode jsonClass) : base(jsonClass)
    {
        FBKey = jsonClass["fbProductId"];
    }

    public string FBKey { get; private set; }
}

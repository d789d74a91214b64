/// <summary>
/// Server verdict on a store purchase. Error means the server could not be asked; the purchase is
/// validated again later.
/// </summary>
public enum ValidationResult
{
    Success,
    SuccessTest,
    Failed,
    Error
}

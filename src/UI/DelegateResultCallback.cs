namespace TELRATO
{
    /// <summary>
    /// Answer of a popup: result is yes/OK, value is what the caller handed to the popup.
    /// </summary>
    public delegate void DelegateResultCallback(bool result, object value);
}

namespace TELRATO
{
    /// <summary>
    /// A popup's answer: result is true for OK/Yes, value is what the popup was given.
    /// </summary>
    public delegate void DelegateResultCallback(bool result, object value);
}

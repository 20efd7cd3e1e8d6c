/// <summary>
/// Pairs two settable strings, a document type and id, with no validation.
/// </summary>
public class CaseLinkedDoc
{
    public string docType { get; set; }
    public string docId { get; set; }
}

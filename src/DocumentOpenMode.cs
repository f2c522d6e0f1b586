// How IDocumentHandler opens a document
public enum DocumentOpenMode
{
    View,
    Edit
}

/// <summary>
/// Previous and next links that let an item of type T sit in a doubly linked list.
/// </summary>
public interface IEZLinkedListItem<T>
{
    T prev { get; set; }
    T next { get; set; }
}

// Missing from the first commit: the list of buttons that SelectTowerList and SelectWeaponList close into a ring and scroll round.
/// <summary>
/// 链表节点。next 为加入的顺序，_next 为滚动用的环（可接到 root 上），before 为上一个
/// </summary>
public class Node<T>
{
    public T data;
    public Node<T> next;
    public Node<T> _next;
    public Node<T> before;

    public Node(T data)
    {
        this.data = data;
    }
}

/// <summary>
/// 双向链表
/// </summary>
public class LinkedList<T>
{
    public Node<T> root;
    public Node<T> last;
    public int Count;

    public void Add(T data)
    {
        Node<T> node = new Node<T>(data);
        if (root == null)
        {
            root = node;
        }
        else
        {
            last.next = node;
            last._next = node;
            node.before = last;
        }
        last = node;
        Count++;
    }
}

/// <summary>
/// Plain-class singleton: the first use of Instance makes the one T.
/// </summary>
public class Singletion<T> where T : new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}

using UnityEngine;

/// <summary>
/// Makes the timers that pages and states wait on. A named timer is reused on its object, so
/// starting it again replaces the old wait.
/// </summary>
public class TimeReckonManager : Singletion<TimeReckonManager>
{
    public TimeReckon CreateTimeReckon(GameObject _go)
    {
        return _go.AddComponent<TimeReckon>();
    }

    public TimeReckon CreateTimeReckon(string _name, GameObject _go)
    {
        foreach (TimeReckon item in _go.GetComponents<TimeReckon>())
        {
            if (item.reckonName == _name)
            {
                return item;
            }
        }
        TimeReckon timeReckon = _go.AddComponent<TimeReckon>();
        timeReckon.reckonName = _name;
        return timeReckon;
    }
}

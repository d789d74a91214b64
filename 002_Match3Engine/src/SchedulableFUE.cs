/*
 * Pairs a tutorial name with two deferred checks, one for whether to schedule it and one for
 * whether to show it; each call runs its delegate again.
 */
using System;

public class SchedulableFUE
{
    public string Name { get; private set; }
    Func<bool> _shouldSheduleCondition;
    Func<bool> _shouldLoadCondition;

    public SchedulableFUE(string fueName, Func<bool> shouldScheduleCondition, Func<bool> shouldLoadCondition)
    {
        Name = fueName;
        _shouldSheduleCondition = shouldScheduleCondition;
        _shouldLoadCondition = shouldLoadCondition;
    }

    public bool ShouldScheduleFUE()
    {
        // Throws if a null delegate was passed to the constructor.
        return _shouldSheduleCondition.Invoke();
    }
    
    public bool ShouldShowFUE()
    {
        return _shouldLoadCondition.Invoke();
    }

}

/*
 * Base for enemies that connects its range area's enter and exit events to Trigger and
 * OnPlayerExitRange in Awake, so subclasses overriding Awake must call the base.
 */
using UnityEngine;

public abstract class Enemy : HealthObject
{
    [SerializeField] private EnemyRangeArea rangeArea;
    public abstract void Trigger();
    public abstract void OnPlayerExitRange();

    protected virtual void Awake()
    {
        rangeArea.OnPlayerEnterArea += Trigger;
        rangeArea.OnPlayerExitArea += OnPlayerExitRange;
    }

    public virtual void OnParried()
    {
        
    }
}

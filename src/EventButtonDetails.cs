/*
 * Pairs a button's title with the UnityAction to run for it.
 */
using UnityEngine.Events;

public class EventButtonDetails
{
    public string buttonTitle;
    public UnityAction action;
}

/*
 * Calls the named method on the chosen script when triggered, through Unity's Invoke with a zero
 * delay.
 */
using UnityEngine;

public class MethodTrigger : BaseTrigger
{
    public MonoBehaviour scriptWithMethodToInvoke;

    public string methodToInvoke;

    protected override void Do()
    {
        if (methodToInvoke != string.Empty && scriptWithMethodToInvoke != null)
        {
            scriptWithMethodToInvoke.Invoke(methodToInvoke, 0f);
        }
    }
}

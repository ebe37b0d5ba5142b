/*
 * Tracks HTTP health as a static three-state machine: UpdateStatus moves from monitoring to
 * disconnect on an Unauthorized status, and Update then shows the unauthorized indicator once it
 * can be shown. After that, monitoring stays disabled until Reset.
 */
using System.Net;
using UnityEngine;

public class LORNETIAHttpHealthMonitor 
{
    private enum HealthMonitoring
    {
        monitoring,
        disconnect,
        disabled,
    }

    /// <summary>
    /// Starts as monitoring, the enum's first member, so status checks work before any Reset call.
    /// </summary>
    static LORNETIAHttpHealthMonitor.HealthMonitoring health;

    public static void Update()
    {
        if (health == HealthMonitoring.disconnect)
        {
            if (ICDisconnectIndicator.CanBeShown())
            {
                ICDisconnectIndicator.Instance.ShowUnauthorized(false);
                // Disabling ignores later Unauthorized statuses, so the indicator shows once until
                // Reset.
                LORNETIAHttpHealthMonitor.Disable();
            }                
        }
    }

    public static void UpdateStatus(HttpStatusCode status)
    {
        if (health == HealthMonitoring.monitoring)
        {
           if (status == HttpStatusCode.Unauthorized)
           {
                health = LORNETIAHttpHealthMonitor.HealthMonitoring.disconnect;
           }
        }
    }

    public static void Reset()
    {
        health = LORNETIAHttpHealthMonitor.HealthMonitoring.monitoring;
    }
    public static void Disable()
    {
        health = LORNETIAHttpHealthMonitor.HealthMonitoring.disabled;
    }

}

/*
 * Empty MonoBehaviour that static code such as TextesManager uses as a host for coroutines.
 * Instance creates a "Timer" GameObject on first access.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
    static Timer instance;

    #region Constructeurs
    public Timer()
    {
    }
    #endregion Constructeurs

    #region Getter/Setter
    /// <summary>
    /// Timer singleton.
    /// </summary>
    /// <value>The instance.</value>
    public static Timer Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject newGameObjec = new GameObject("Timer");
                instance = newGameObjec.AddComponent<Timer>();
            }

            return instance;
        }
    }
    #endregion Getter/Setter
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a Button reference next to the quit handler.
/// </summary>
public class Exit : MonoBehaviour
{
    public Button btn;

    /// <summary>
    /// Quits the application. Application.Quit has no effect inside the editor.
    /// </summary>
    private void OnPointerDown()
    {
        Application.Quit();
    }
}

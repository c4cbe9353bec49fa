using UnityEngine;

/// <summary>
/// Component holding a Rigidbody reference and no behaviour of its own.
/// </summary>
public class Back : MonoBehaviour
{

    public Rigidbody RigitBody;

    // Start is called before the first frame update
    void Start()
    {

    }

    void OnMouseClick()
    {

    }
}

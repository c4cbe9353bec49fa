using UnityEngine;

public class TreeAnimate : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    private Light[] lg;
    private float n = 1;
    // Update is called once per frame
    void Update()
    {
        if (this.isActiveAndEnabled)
            animate();
    }
    void animate()
    {
        // Includes inactive child lights.
        lg = GetComponentsInChildren<Light>(true);
        int i = 0;
        do
        {
            // n is 1, so every index passes and every child light is switched on each frame.
            if (i % n == 0)
            {
                lg[i].enabled = true;
            }
            else
            {
                lg[i].enabled = false;
            }
            i++;
        } while (i < lg.Length);

    }
}

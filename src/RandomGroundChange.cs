using UnityEngine;
using UnityEngine.UI;

public class RandomGroundChange : MonoBehaviour
{
    /// <summary>
    /// Empty lifecycle methods; the component does nothing as it stands.
    /// </summary>
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

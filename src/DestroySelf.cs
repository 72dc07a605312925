using UnityEngine;

public class DestroySelf : MonoBehaviour
{
    public GameObject Market;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void DestroyMySelf()
    {
        // Destroys this object; DestroyParent instead destroys the object assigned as Market.
        Destroy(this.gameObject);
    }

    public void DestroyParent()
    {
        Destroy(this.Market);
    }
}

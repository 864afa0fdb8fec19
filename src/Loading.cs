using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    public Image bar;
    // Start is called before the first frame update
    void Start()
    {
        // This is passed the component rather than the GameObject. Unity then keeps the root
        // object, with the bar, alive across scene loads.
        DontDestroyOnLoad(this.gameObject.GetComponent<Loading>());

    }

    // Update is called once per frame
    void Update()
    {
        // The bar fills over about 3 seconds of scaled time. Nothing here caps it or resets it.
        bar.fillAmount += Time.deltaTime/3;
    }
}

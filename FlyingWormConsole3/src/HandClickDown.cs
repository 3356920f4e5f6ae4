/*
 * Button handlers that forward "play again" and "return home" to the assigned ScroeRaningControl.
 */
using UnityEngine;
using UnityEngine.UI;

public class HandClickDown : MonoBehaviour
{

    public ScroeRaningControl scroeRaningControl;
    public Button btn;
    // Use this for initialization
    void Start()
    {
        // Overwrites any inspector value with the Button on this same object.
        btn = this.GetComponent<Button>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject!=null)
        {
        }
    }

    public void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject != null)
        {
        }
    }


    public  void AgainGame()
    {
        // scroeRaningControl must be assigned in the inspector, since it is only read here.
        scroeRaningControl.GameAgin();
    }
    public  void ReturnHome()
    {
        scroeRaningControl.ReturnHome();
    }
}

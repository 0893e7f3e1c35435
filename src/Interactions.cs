/*
 * On each Pickup action, finds a collider on the pickup layer within checkRedius of this object.
 * An object named Nextlevel moves on to the next level. A listed item is hidden and marked
 * collected, and once every listed item is marked, the Victory scene loads.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Unity.VisualScripting;
using Unity.VisualScripting.Dependencies.NCalc;

public class Interactions : MonoBehaviour
{
    private static PlayerInput playerInput;

    private string nameOfPickupLayer = "Pickup";

    private static string[] nameOfItems = new string[] { "gulerot", "bowl", "sopp"  };

    /// <summary>
    /// These flags are static and follow the index order of nameOfItems, so every instance shares
    /// them and Awake never clears them.
    /// </summary>
    private static bool[] statusOfItems = new bool[nameOfItems.Length];

    [SerializeField]
    private ItemListing itemList;

    [SerializeField]
    private LayerMask pickupLayer;

    [SerializeField]
    private float checkRedius;

    private CeneManager ceneManager;

    private GameObject picupGameObject;

    private void Awake()
    {
        playerInput = GetComponent<PlayerInput>();

        if (itemList == null)
            itemList = GameObject.Find("EventSystem").GetComponent<ItemListing>();

        // If these are left unset, the radius falls back to the object's x scale and the mask to
        // the layer named Pickup.
        if (checkRedius == 0)
            checkRedius = gameObject.transform.localScale.x;

        if (pickupLayer.value == 0)
            pickupLayer = LayerMask.GetMask(nameOfPickupLayer);

        ceneManager = GameObject.Find("EventSystem").GetComponent<CeneManager>();
    }

    private void PicupPressed(InputAction.CallbackContext context)
    {
        bool picup = Pickup();

        if (picup && picupGameObject.name == "Nextlevel")
        {
            ceneManager.NextLevel();
        } else if (picup) {
            for (int i = 0; i < nameOfItems.Length; i++) {
                if (nameOfItems[i] == picupGameObject.name) {
                    picupGameObject.SetActive(false);
                    statusOfItems[i] = true;
                }
            }

            // With three names, gulerot, bowl and sopp must all be picked up before Victory loads.
            if (statusOfItems.All(x => x is true)) {
                Wictory();
            }
        }

        if (picup)
            picupGameObject.SetActive(false);
    }

    private bool Pickup() {
        picupGameObject = Physics2D.OverlapCircle(transform.position, checkRedius, pickupLayer).GameObject();

        // A Collider2D converts to true only when the overlap found one.
        return Physics2D.OverlapCircle(transform.position, checkRedius, pickupLayer);
    }

    public void Wictory()
    {
        ceneManager.ChangeCeneToName("Victory");
    }

    /// <summary>
    /// Unity runs Awake before OnEnable on the same object, so playerInput is already set when this
    /// subscribes.
    /// </summary>
    private void OnEnable()
    {
        playerInput.actions["Pickup"].performed += PicupPressed;
    }

    private void OnDisable()
    {
        playerInput.actions["Pickup"].performed -= PicupPressed;
    }
}

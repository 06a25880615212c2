using UnityEngine;

public class StoreManager : MonoBehaviour
{

    public StoreManager()
    {
    }
}

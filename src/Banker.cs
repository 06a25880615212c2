using UnityEngine;

public class Banker : MonoBehaviour
{
    public static Banker instance = null;

    [SerializeField]
    private int[] prices = new int[20]; //benjis paid at the start of each level

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    //2 = the level can start, 1 = not enough benjis, 0 = the level is still locked
    public int HasAccess(int level)
    {
        if (PlayerSave.instance.GetLevelUnlock(level) == 0)
        {
            return 0;
        }
        return PlayerSave.instance.GetBenjis() >= prices[level] ? 2 : 1;
    }

    public void BuyLevelAccess(int level)
    {
        AddBenjis(-prices[level]);
    }

    //LevelManager keeps its own copy of the benjis and writes it back after a run, so it is updated too
    public void AddBenjis(int amount)
    {
        PlayerSave.instance.ModifyBenjis(PlayerSave.instance.GetBenjis() + amount);
        LevelManager.instance.UpdateBenjis();
    }
}

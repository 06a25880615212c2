/*
 * Shows a brief on-screen sign with a sound when benjis are granted or refused. Animate picks the
 * sign and sound by code, and a coroutine enables the Text for showTime seconds and then hides it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NewBenjiAnimation : MonoBehaviour
{
    public static NewBenjiAnimation instance = null;

    [SerializeField]
    private Text newBenji; //+1
    [SerializeField]
    private Text notEnoughBenjis;
    [SerializeField]
    private float showTime = 1f;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    //1 = a benji is granted, 2 = not enough benjis
    public void Animate(int animation)
    {
        // Codes other than 1 and 2 do nothing.
        if (animation == 1)
        {
            MusicManager.instance.PlayGrantedBenjisSound();
            StartCoroutine(ShowSign(newBenji));
        }
        else if (animation == 2)
        {
            MusicManager.instance.PlayNotEnoughBenjisSound();
            StartCoroutine(ShowSign(notEnoughBenjis));
        }
    }

    IEnumerator ShowSign(Text sign)
    {
        sign.enabled = true;
        // A second call made within showTime starts its own coroutine, and the earlier one still
        // hides the sign when its own time runs out.
        yield return new WaitForSeconds(showTime);
        sign.enabled = false;
    }
}

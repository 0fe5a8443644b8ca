/*
 * Shows the E-coin award popup. A show message sets the award-count text and opens the view. A
 * belt effect and two endless coroutines then animate the coin sprite, the stars and a highlight
 * image. Both coroutines reset the highlight's alpha, so their cycles overlap on that image. The
 * confirm button drops the cached ECoinAwardAfterCapture message, asks the server for the player's
 * pet info, shows the communication spinner and hides the view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using CoreFramework;

public class AR_EcoinsAwardView : UIViewController
{
    public SpriteAnimation spriteAni;
    public Button confirmBtn;
    public Text detailTxt;
    public List<Image> stars;
    public Image highlight;
    public BeltEffect beltEffect;
    
    private void Show(ShowECoinsAwardViewMsg msg)
    {
        detailTxt.text = string.Format("恭喜获得 {0} 个E币", msg.count);
        base.Show();
        beltEffect.ShowEffect();
        ShowEcoinEffect();
    }

    private void ShowEcoinEffect()
    {
        StartCoroutine(ECoinEffectInner());
        StartCoroutine(HightLightEffect());
    }
    
    /// <summary>
    /// Each pass lasts 6.5 seconds: the highlight stays transparent for 2s, then pulses twice. Each
    /// pulse fades in over 0.75s and out over 0.75s inside a 2.25s slot, leaving a 0.75s gap before
    /// the next pulse.
    /// </summary>
    IEnumerator HightLightEffect()
    {
        while (true)
        {
            highlight.color = new Color(1, 1, 1, 0);
            
            yield return Utils.Yield.GetYieldForSeconds(2f);
            
            for (var i = 0; i < 2; i++)
            {
                highlight.DOColor(Color.white, 0.75f).OnComplete(() =>
                {
                    highlight.DOColor(new Color(1, 1, 1, 0), 0.75f);
                }); 
                
                yield return Utils.Yield.GetYieldForSeconds(2.25f);
            }
        }
    }

    /// <summary>
    /// Each pass plays the coin sprite loop at 0.25s per frame for 1.5s, then fades the stars in
    /// one after another, 1.25s apart. With 3 stars a pass lasts 1.5 + 3 × 1.25 = 5.25s.
    /// </summary>
    IEnumerator ECoinEffectInner()
    {
        while (true)
        {
            highlight.color = new Color(1, 1, 1, 0);
            for (var a = 0; a < stars.Count; a++)
            {
                stars[a].color = new Color(1, 1, 1, 0);
            }

            StartCoroutine(spriteAni.PlaySingleLoop(0.25f));
            
            yield return Utils.Yield.GetYieldForSeconds(1.5f);
            
            // Frame 0 is set after the wait so the coin rests on its first frame while the stars
            // play.
            spriteAni.SetFrame(0);
            for (var i = 0; i < stars.Count; i++)
            {
                stars[i].DOColor(Color.white, 0.5f).OnComplete(() =>
                {
                    stars[i].DOColor(new Color(1, 1, 1, 0), 0.75f);
                }); 
                
                yield return Utils.Yield.GetYieldForSeconds(1.25f);
            }
        }
    }

    private void Hide(HideECoinsAwardViewMsg msg)
    {
        Debuger.Log("HideECoinsAwardViewMsg");
        Hide();
    }
    
    private void OnConfirmClick()
    {
        // The cached award message is removed before the pet-info request, so it is not shown
        // again after this confirmation.
        GameService.state.cachedMessages.Remove<ECoinAwardAfterCapture>();
        KBEngine.Account.baseCall.Pet.reqPetSelfInfo();
		TMessage.Notify((ShowComunicationSpinMsg)null, true);
        Hide();
    }

    private void Awake()
    {
        this.AddListener<ShowECoinsAwardViewMsg>(this.Show);
        this.AddListener<HideECoinsAwardViewMsg>(this.Hide);
        
        AddButtonListener(confirmBtn, this.OnConfirmClick);
    }
    
}

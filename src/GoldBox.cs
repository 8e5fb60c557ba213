/*
 * Opens a gold box in two steps: openAniSetting plays the open animation, blocks touch, reparents
 * the box and re-registers its sprite with a panel at depth 5; ChangeGoldBox then shows the linked
 * open sprite, restores touch and destroys this closed box.
 */
using UnityEngine;

public class GoldBox : MonoBehaviour {
	public UISprite OpenGoldBox;
    
	public void ChangeGoldBox()
    {
        gameObject.GetComponent<Animator>().SetBool("BOX_OPEN", false);
        gameObject.SetActive(false);
        OpenGoldBox.gameObject.SetActive(true);
        Debug.Log("ChangeGoldBox::::::::::::::::::");
        GameManager.Instance.m_isTouch = true;
        Destroy(gameObject);
    }

    public void openAniSetting()
    {
        
        GetComponent<Animator>().SetBool("BOX_OPEN", true);
        GameManager.Instance.m_isTouch = false;
        
        this.transform.SetParent(StageItemManager.Instance.transform.parent, true);

        UISprite sprite = this.GetComponent<UISprite>();
        if (sprite != null)
        {
            sprite.RemoveFromPanel();
            sprite.CreatePanel();
            sprite.depth = 5;
        }
    }
}

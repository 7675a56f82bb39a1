/*
 * Shows the player's coin, diamond and physical strength counts in whichever of the three labels
 * are assigned, and offers a button that adds 1000 diamonds and refreshes them.
 */
using UnityEngine;
using UnityEngine.UI;
public class Pad_Sau : PadBase
{
    public Text Gold;
    public Text Diamonds;
	public Text Hp;
    protected override void Awake()
    {
    }
    protected override void OnEnable()
    {
        
    }
	void InitAll()
    {
        ShowGold();
    }
    public void ShowGold()
    {
        if (Gold)
        {
            Gold.text = PlayerData.GetInstance().coin.ToString();
        }
		if (Diamonds)
		{
			Diamonds.text = PlayerData.GetInstance().diamond.ToString();
		}
		if (Hp)
		{
			Hp.text = PlayerData.GetInstance().physical_strength.ToString();
		}
	}

    public void Diamonds1()
    {
        // SetDiamond takes a change rather than a total, matching the negative amount used for
        // revives.
        PlayerData.GetInstance().SetDiamond(1000);
        ShowGold();
    }
	
}

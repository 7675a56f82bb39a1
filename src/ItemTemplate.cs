/*
 * Drives one UI item slot. SetItem fills the icon, the "X" count and the name, then shows the
 * slot. The isSelected property shows or hides the highlight image whenever it is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemTemplate : MonoBehaviour {

	private int itemID;

	public Image img_itemIcon;
	public Image img_itemBg;
	public Image img_selectEffect;

	public Text txt_itemName;
	public Text txt_itemNumb;

	private bool _isSelected;
	#region

	private string itemName = string.Empty;
	private int itemNumb = 1;

	#endregion
 
	public bool isSelected
	{
		get { return _isSelected; }
		set { 
			_isSelected = value;
			// The highlight object follows the flag on every set, including repeated sets of the
			// same value.
			img_selectEffect.gameObject.SetActive( _isSelected );
		}
	}


	void Awake()
	{
	
	}

	void Start()
	{

	}

	void OnEnable()
	{

	}
		

	/// <summary>
	/// 注意：这里传入的iconName是除了后缀的所有字符: For Example："COIN_01
	/// </summary>
	public void SetItem ( string iconName ,int itemType, int numb =1 , string itemName = "")
	{
		// The icon is looked up by name through PadBase and then sized to its sprite. For a count
		// of 3 the count text reads "X3".
		PadBase.SetImageSprite( img_itemIcon ,  iconName );
		img_itemIcon.SetNativeSize();
		txt_itemNumb.text = "X" + numb.ToString();
		txt_itemName.text = itemName;

		this.gameObject.SetActive(true);

	}

}

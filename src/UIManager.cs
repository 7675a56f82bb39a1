/*
 * Keeps the UI panels (PadBase components) under this object and opens or closes them by name.
 * GetPad does every lookup: it searches the listed panels by GameObject name. If none match, it
 * instantiates a prefab from Resources under PadPrefabs, parents it here and appends it to the
 * list, so OpenPad and ClosePad create a panel the first time it is asked for.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIManager : MonoBehaviour
{
	public static UIManager Instance;

	public List<PadBase> padList = new List<PadBase>();

	public Action dialogSureBtnAction;
	public Action dialogCancelBtnAction;

    void Awake()
	{
		// GameManager.Instance must already exist when this Awake runs, since it is dereferenced
		// here.
		Instance = this;
		GameManager.Instance.InitUIManagerObject(this);
	}

	void Start ()
	{
     }
	
	void Update ()
	{
	}

	void HideAllPadBut(params PadBase[] pads)
   {
        for (int i = 0; i < padList.Count; i++)
        {
            PadBase pad = padList[i];
            if (Array.Exists(pads, (PadBase padTemp) => {
                return padTemp == pad;
            }))
                continue;
            if (pad.IsShow())
                pad.ShowPad(false);
        }
    }

	public  void OpenPad(string padName)
    {
        PadBase pad = GetPad(padName);
        // A name with no listed panel and no prefab is ignored without error.
        if (pad != null)
            pad.ShowPad(true);
    }

    public void ClosePad(string padName)
    {
        PadBase pad = GetPad(padName);
        if (pad != null)
            pad.ShowPad(false);
    }

    public PadBase GetPad(string padName)
    {
        PadBase pad=null;
       for (int i = 0; i < padList.Count; i++)
        {
            if (padList[i] != null && padList[i].gameObject.name == padName)
            {
                pad = padList[i];
                break;
            }
        }
        if (pad == null)
        {
            if (Resources.Load<GameObject>("PadPrefabs/" + padName) == null)
                return null;
            GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("PadPrefabs/" + padName));
            obj.name = padName;
            obj.transform.parent = this.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            pad = obj.GetComponent<PadBase>();
            padList.Add(pad);
        }
        return pad;
    }
}

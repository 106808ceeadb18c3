using UnityEngine;

/// <summary>
/// アイテムバーのアイテムボタン用のファイル
/// </summary>
public class ItemBarNewItem : MonoBehaviour
{
    /// <summary>
	/// 使用するボタンのオブジェクト番号
	/// 1から番号がはじまり、番号がアイテムの前から何番目かを指す
	/// </summary>
    public int itemBtnNo;
    /// <summary>
	/// 親オブジェクト
	/// </summary>
    private GameObject myOwner;
    // Start is called before the first frame update
    void Start()
    {
        myOwner = gameObject.transform.parent.gameObject;
        ItemNewBar itemNewBar = myOwner.GetComponent<ItemNewBar>();
        // The slot number 1–5 comes from which parent field this object is. onItemBtn turns it
        // into list index (page − 1) × 5 + slot − 1, so page 2, slot 3 is index 7.
        if (gameObject == itemNewBar.item1)
        {
            itemBtnNo = 1;
        }
        else if (gameObject == itemNewBar.item2)
        {
            itemBtnNo = 2;
        }
        else if (gameObject == itemNewBar.item3)
        {
            itemBtnNo = 3;
        }
        else if (gameObject == itemNewBar.item4)
        {
            itemBtnNo = 4;
        }
        else if (gameObject == itemNewBar.item5)
        {
            itemBtnNo = 5;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// ボタンをおした際に作動する用のファンクション
    /// </summary>
    void OnMouseDown()
    {
        ItemNewBar itemNewBar = myOwner.GetComponent<ItemNewBar>();
        itemNewBar.onItemBtn(this);
    }
}

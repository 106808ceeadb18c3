using UnityEngine;

/// <summary>
/// アイテムバーの矢印ボタン用のファイル
/// </summary>
public class ItemBarArrow : MonoBehaviour
{
    /// <summary>
	/// 使用するボタンのオブジェクト番号
	/// 1番は左矢印、2番は右矢印
	/// </summary>
    public int arrowNo;
    /// <summary>
	/// 親オブジェクト
	/// </summary>
    private GameObject myOwner;
    // Start is called before the first frame update
    void Start()
    {
        myOwner = gameObject.transform.parent.gameObject;
        ItemNewBar itemNewBar = myOwner.GetComponent<ItemNewBar>();
        // arrowNo comes from which arrow field of the parent ItemNewBar this object is. onArrowBtn
        // treats any value other than 1 as the right arrow.
        if (gameObject == itemNewBar.l_arrow)
        {
            arrowNo = 1;
        }
        else if (gameObject == itemNewBar.r_arrow)
        {
            arrowNo = 2;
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
        itemNewBar.onArrowBtn(this);
    }
}

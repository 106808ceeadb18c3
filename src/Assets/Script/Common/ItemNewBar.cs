/*
 * Keeps the list of obtained items and shows it five per page on the slots item1 to item5, with
 * arrows to page through it and a frame marking the item the player clicked. Child button scripts
 * pass their clicks to onItemBtn and onArrowBtn. Every change to the list or the page ends in
 * barDispChange, which works out the page count, clamps the current page, clears the selection and
 * redraws the slots. initMyView must run first because it creates the list; stageInit later
 * empties that same list. The use and check methods look up items by use_no, either on the
 * selected item only or on the whole list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アイテムバー用のファイル
/// スクリプトは、アイテムなどのセーブデータの保存も制御している
/// </summary>
public class ItemNewBar : MonoBehaviour
{
    /// <summary>
	/// 保存するセーブデータのキー
	/// </summary>
    public string prefKey;

    /// <summary>
	/// アイテム左１置き場のオブジェクト
	/// </summary>
    public GameObject item1;
    /// <summary>
    /// アイテム左２置き場のオブジェクト
    /// </summary>
    public GameObject item2;
    /// <summary>
    /// アイテム左３置き場のオブジェクト
    /// </summary>
    public GameObject item3;
    /// <summary>
    /// アイテム左４置き場のオブジェクト
    /// </summary>
    public GameObject item4;
    /// <summary>
    /// アイテム左５置き場のオブジェクト
    /// </summary>
    public GameObject item5;
    /// <summary>
	/// 左矢印オブジェクト
	/// </summary>
    public GameObject l_arrow;
    /// <summary>
	/// 右矢印オブジェクト
	/// </summary>
    public GameObject r_arrow;
    /// <summary>
	/// アイテム枠オブジェクト
	/// </summary>
    public GameObject itemWaku;

    /// <summary>
    /// アイテムの情報を見るための置き場オブジェクト
    /// </summary>
    public GameObject itemWatchView;

    /// <summary>
    /// アイテム参照のため、クリックしたアイテムのデータを保存しておく。
    /// </summary>
    public ItemNewData watchItemData;

    /// <summary>
	/// 現在のページの番号
	/// </summary>
    private int nowPageNo;
    /// <summary>
    /// 最大ページ番号
    /// </summary>
    private int maxPageNo;

    /// <summary>
	/// 獲得しているアイテムのリスト
	/// </summary>
    public List<ItemNewData> getItemList;

    /// <summary>
	/// アイテムボタンを押したときの処理
	/// </summary>
	/// <param name="btn">使用するボタンのオブジェクト番号</param>
    public void onItemBtn(ItemBarNewItem btn)
    {
        GameCommon gameCommon = GameCommon.m_instance;
        // Clicks are ignored unless the shared game status is 0 or 3.
        if (gameCommon.gameStatus != 0 && gameCommon.gameStatus != 3)
        {
            return;
        }
        // Slot to list index, for example page 2, button 3 gives (2-1)*5+3-1 = 7, the eighth item.
        // This is in range only because barDispChange hides slots that have no item.
        ItemNewData itemNewData = getItemList[(nowPageNo - 1) * 5 + btn.itemBtnNo - 1];
        // The tutorial animation plays before the selection toggle below, so it runs on both
        // select and deselect.
        if (gameCommon.nowMapNo == 2 && itemNewData.image_no == 1)
        {
            //チュートリアル画面
            Animator tutoAnimator = gameCommon.tutoView.GetComponent<Animator>();
            tutoAnimator.Play("tutoAction4");
        }
        //シーン共通変数
        MyAppCommon myAppCommon = MyAppCommon.m_instance;

        // Items are compared by id_no, so two entries with the same id_no count as the same item.
        bool changeFlag = false; //アイテム情報変更判定

        //既に1回選択している場合
        if (watchItemData != null)
        {
            //同じものをクリックしたとき
            if (watchItemData.id_no == itemNewData.id_no)
            {
                changeFlag = false;
            }
            else //選択アイテムが変わった場合
            {
                changeFlag = true;
            }
        }
        else //初めてクリックしたとき
        {
            changeFlag = true;
        }

        // Clicking the item that is already selected deselects it. Any other item becomes the
        // selection and the frame moves onto its slot.
        if (changeFlag)
        {
            myAppCommon.myAudioPlayManager.playMenuSe(4); //マウスオーバー時の音
            watchItemData = itemNewData; //アイテム情報を入れる
            itemWaku.SetActive(true);
            itemWaku.transform.position = btn.transform.position;
        }
        else
        {
            //アイテムの情報を初期化
            watchItemData = null;
            itemWaku.SetActive(false);
        }
    }

    /// <summary>
	/// 矢印ボタンを押したときの処理
	/// </summary>
	/// <param name="arrow">使用するボタンのオブジェクト番号</param>
    public void onArrowBtn(ItemBarArrow arrow)
    {
        //矢印キーでページを移動する。
        if (arrow.arrowNo == 1)
        {
            // arrowNo 1 pages left and stops at page 1. Every other value pages right and stops at
            // maxPageNo.
            if (nowPageNo > 1)
            {
                nowPageNo--;
            }
        }
        else
        {
            if (nowPageNo < maxPageNo)
            {
                nowPageNo++;
            }
        }
        // Redrawing also clears the selection, so changing page drops the selected item.
        barDispChange();
    }

    /// <summary>
	/// 表示の調整をする
	/// </summary>
    private void barDispChange()
    {
        //矢印キーの表示を調整する
        maxPageNo = (getItemList.Count - 1) / 5 + 1;
        // maxPageNo relies on integer division that truncates: 0 items gives (-1)/5+1 = 1, 5 items
        // gives 1 and 6 items gives 2. If removing an item empties the last page, the current page
        // falls back to the new last page.
        if (nowPageNo > maxPageNo)
        {
            nowPageNo = maxPageNo; //最後のページが空になったときは、最大ページに戻す
        }
        // Each arrow is shown only when a page exists in its direction.
        if (nowPageNo > 1)
        {
            l_arrow.SetActive(true);
        }
        else
        {
            l_arrow.SetActive(false);
        }
        if (nowPageNo < maxPageNo)
        {
            r_arrow.SetActive(true);
        }
        else
        {
            r_arrow.SetActive(false);
        }

        //アイテムの情報を初期化
        watchItemData = null;
        itemWaku.SetActive(false);

        // The list order maps slot index 0 to 4 onto buttons 1 to 5, matching ItemBarNewItem's
        // numbering.
        List<GameObject> itemObjList = new List<GameObject>
        {
            item1,
            item2,
            item3,
            item4,
            item5
        };

        //読み込んだスプライトを格納する変数
        //アイテム画像
        Sprite[] itemSprite = Resources.LoadAll<Sprite>("Sprite/ItemSpriteAtlas");

        int btnRoopCnt = 0;
        // This is the number of items from the start of the page, capped at 5. For example, 12
        // items on page 3 gives 12-10 = 2, so list items 10 and 11 fill slots 0 and 1.
        int maxForCnt = getItemList.Count - (nowPageNo - 1) * 5;
        if (maxForCnt > 5)
        {
            maxForCnt = 5;
        }
        //最大で５回回す
        for (int i = (nowPageNo - 1) * 5; i < maxForCnt + (nowPageNo - 1) * 5; i++)
        {
            GameObject itemObj = itemObjList[btnRoopCnt]; //アクティブにするオブジェクトを参照する
            ItemNewData itemData = getItemList[i]; //アイテム取得リストから参照するデータを取得する
            itemObj.SetActive(true);
            // The sprite is looked up by the name "item" plus image_no. The last match in the
            // atlas wins, and if nothing matches the slot gets a null sprite.
            string imageNo = "item" + itemData.image_no;
            Sprite useSprite = null;
            foreach (Sprite searchData in itemSprite)
            {
                if (imageNo == searchData.name)
                {
                    useSprite = searchData;
                }
            }
            SpriteRenderer itemSpriteRender = itemObj.GetComponent<SpriteRenderer>();
            itemSpriteRender.sprite = useSprite;
            btnRoopCnt++;
        }
        // Slots after the last filled one are hidden.
        for (int i = btnRoopCnt; i < itemObjList.Count; i++)
        {
            GameObject itemObj = itemObjList[i]; //非アクティブにするオブジェクトを参照する
            itemObj.SetActive(false);
        }
    }

    /// <summary>
	/// アイテムの取得
	/// </summary>
	/// <param name="item_data">取得するアイテムのデータ</param>
    public void itemGet(ItemNewData item_data)
    {
        //取得したアイテムをリストに入れて、表示の調節を行う
        getItemList.Add(item_data);
        // New items go to the end of the list. The current page does not change, so the new item
        // shows only if that page is in view.
        barDispChange();
    }
    /// <summary>
	/// 所持アイテムの利用
	/// </summary>
	/// <param name="useNo">利用番号</param>
	/// <returns>成功した場合はtrue</returns>
    public bool itemOwnJudge(int useNo)
    {

        // This works only on the selected item and returns false when nothing is selected.
        if (watchItemData == null)
        {
            return false;
        }

        //未装備は明けるは除外
        if (watchItemData.use_no == useNo)
        {
            ItemNewData deleteItem = null;
            // The entry removed is the last one in the list whose id_no matches the selection.
            foreach (ItemNewData i in getItemList)
            {
                if (i.id_no == watchItemData.id_no)
                {
                    deleteItem = i;
                }
            }
            getItemList.Remove(deleteItem);
            //アイテムの情報を初期化
            watchItemData = null;
            itemWaku.SetActive(false);
            barDispChange();
            return true;
        }
        return false;
    }
    /// <summary>
	/// 所持アイテムの利用（未装備トビラあけるは除外）
	/// </summary>
	/// <param name="useNo">利用番号</param>
	/// <returns>成功した場合はtrue</returns>
    public bool itemOwnNoEquipJudge(int useNo)
    {
        // The selection is ignored here. The whole list is scanned and the last item with a
        // matching use_no is kept. Any match clears the selection, even if a different item was
        // selected.
        bool judgeFlag = false;
        ItemNewData deleteItem = null;
        foreach (ItemNewData i in getItemList)
        {
            if (i.use_no == useNo)
            {
                deleteItem = i;
                //アイテムの情報を初期化
                watchItemData = null;
                itemWaku.SetActive(false);
                judgeFlag = true;
            }
        }
        if (judgeFlag)
        {
            // Only one item is removed per call, even when several share the use_no.
            getItemList.Remove(deleteItem);
            barDispChange();
        }
        return judgeFlag;
    }
    /// <summary>
	/// 所持アイテムの判定
	/// </summary>
	/// <param name="useNo">利用番号</param>
	/// <returns>該当アイテムを所持している場合はtrue</returns>
    public bool itemOwnCheck(int useNo)
    {
        // Unlike itemOwnJudge, this only reports a match and removes nothing.
        if (watchItemData == null)
        {
            return false;
        }
        if (watchItemData.use_no == useNo)
        {
            return true;
        }
        return false;
    }
    /// <summary>
	/// 所持アイテムの判定（未装備は除外）
	/// </summary>
	/// <param name="useNo">利用番号</param>
	/// <returns>該当アイテムを所持している場合はtrue</returns>
    public bool itemOwnNoEquipCheck(int useNo)
    {
        // The whole list is searched regardless of the selection, and the first match returns.
        foreach (ItemNewData i in getItemList)
        {
            if (i.use_no == useNo)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
	/// 初期化
	/// </summary>
    public void initMyView()
    {
        // Replaces any existing list, so all obtained items are discarded.
        getItemList = new List<ItemNewData>(); //アイテムのリストを初期化
        prefKey = "getItemList";
        watchItemData = null; //アイテム取得列に選択用のアイテムが入ってないので初期化
        nowPageNo = 1; //１ページ目から
        maxPageNo = 1; //とりあえず最大ページを１にする
        itemWaku.SetActive(false); //アイテム枠を非表示にする
        l_arrow.SetActive(false); //左右矢印を非表示にする
        r_arrow.SetActive(false);

        List<GameObject> itemObjList = new List<GameObject>
        {
            item1,
            item2,
            item3,
            item4,
            item5
        };
        //アイテム表示オブジェクトを全部非表示
        for (int i = 0; i < itemObjList.Count; i++)
        {
            GameObject itemObj = itemObjList[i]; //非アクティブにするオブジェクトを参照する
            itemObj.SetActive(false);
        }
    }

    /// <summary>
	/// ステージ毎の更新
	/// </summary>
    public void stageInit()
    {
        // maxPageNo is not reset here. It is computed again at the next barDispChange.
        watchItemData = null; //アイテム取得列に選択用のアイテムが入ってないので初期化
        nowPageNo = 1; //１ページ目から
        itemWaku.SetActive(false); //アイテム枠を非表示にする
        l_arrow.SetActive(false); //左右矢印を非表示にする
        r_arrow.SetActive(false);

        List<GameObject> itemObjList = new List<GameObject>
        {
            item1,
            item2,
            item3,
            item4,
            item5
        };
        //アイテム表示オブジェクトを全部非表示
        for (int i = 0; i < itemObjList.Count; i++)
        {
            GameObject itemObj = itemObjList[i]; //非アクティブにするオブジェクトを参照する
            itemObj.SetActive(false);
        }

        // Clear keeps the same list object, so this needs initMyView to have created it.
        getItemList.Clear(); //アイテムのリストを初期化
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

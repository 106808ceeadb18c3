using UnityEngine;

/// <summary>
/// メインカメラ動作のファイル
/// メインカメラで動かす予定だったが、子でカメラを作ることにしたので、
/// 次回ここは不要になる
/// </summary>
public class MyMainCamera : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
	/// １回目のアニメーション終了時の処理
	/// </summary>
    void actionEnd1()
    {
        Animator animator = gameObject.GetComponent<Animator>();
        animator.Play("CameraWait");
    }
}

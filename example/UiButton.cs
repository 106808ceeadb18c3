using System;
using UnityEngine;

/// <summary>
/// UI ボタン：シーンが結びつけたハンドラをタップで呼ぶ（Unity の Button の onClick の代わり）
/// </summary>
public class UiButton : MonoBehaviour
{
    public Action onClick;
}

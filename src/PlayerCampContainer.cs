/*
 * Holds scene references to a dialog state and a tap button; Start is empty.
 */
using System;
using DG.Tweening;
using SmoothMoves;
using UniRx;
using UnityEngine;
using Random = System.Random;

public class PlayerCampContainer : MonoBehaviour
{
    public UICurrentDialogState normalScreen;
    public TapButton tapButton;

    void Start()
    {
    }
}

/*
 * Two-button dialog that adds no behaviour to TwoButtonDialog.
 */
using UnityEngine;
using UniRx;

public class CommonDialog : TwoButtonDialog
{

}

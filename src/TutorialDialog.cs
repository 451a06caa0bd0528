/*
 * Adds nothing to OneButtonDialog and inherits the one-button dialog behaviour unchanged.
 */
using UnityEngine;
using UniRx;

public class TutorialDialog : OneButtonDialog
{

}

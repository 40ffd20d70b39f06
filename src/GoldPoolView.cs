/*
 * Values for the main view and the game view.
 */
using UnityEngine;
using UnityEngine.UI;

public enum GoldPoolView
{
    MainView,
    GameView
}

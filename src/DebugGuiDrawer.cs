/*
 * A Unity component that draws a titled, padded panel in a virtual space guiHeight units tall.
 * Awake builds the GUI tree once, scaled to the screen height, and OnGUI draws it every frame.
 * Drawables added through Children go into the inner panel.
 */
using System.Collections.Generic;
using RxGui;
using UnityEngine;
using UnityEngine.Events;

public class DebugGuiDrawer : MonoBehaviour, IGuiContainer {
  public string title;
  public float guiHeight;
  public Rect normalizedRect;
  public RectOffset padding;

  GuiContainer root;
  GuiPanel panel;

  public ICollection<IGuiDrawable> Children { get { return panel.Children; } }

  void Reset() {
    title = string.Empty;
    guiHeight = 480;
    normalizedRect = new Rect(0, 0, 1, 1);
    padding = new RectOffset(0, 0, 0, 0);
  }
  void Awake() {
    root = new GuiContainer();
    GuiDrawable.Matrix(Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one * Screen.height / guiHeight)).AddGuiTo(root);
    // The width keeps the screen's aspect ratio. For example, guiHeight 480 on a 1920x1080 screen
    // gives 480 / 1080 * 1920 ≈ 853.3 units.
    var guiWidth = guiHeight / Screen.height * Screen.width;
    var area = new Rect(
      guiWidth * normalizedRect.x,
      guiHeight * normalizedRect.y,
      guiWidth * normalizedRect.width,
      guiHeight * normalizedRect.height);
    GuiDrawable.Box(area, title).AddGuiTo(root);
    var areaContainer = new GuiAreaContainer(new Rect(
      area.x + padding.left,
      area.y + padding.top,
      area.width - padding.horizontal,
      area.height - padding.vertical
    )).AddGuiTo(root);
    panel = new GuiPanel().AddGuiTo(areaContainer);
  }
  void OnGUI() {
    root.DrawGui();
  }
}

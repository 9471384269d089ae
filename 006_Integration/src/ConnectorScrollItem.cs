/*
 * Row view for one connector in a connectors scroll, showing its players' names, color and
 * visibility, plus a start and end frame range on animated boards. Initialize must run first: it
 * finds the child widgets by name and sets defaults. SetParentScroll and SetIndex link the row
 * back to its scroll, and SetConnector loads an existing connector into it. Edits come back
 * through the player selection dialog, the color picker and the frame combo boxes, whose callbacks
 * update the widgets and the stored player GUIDs. The getters read values straight from the
 * widgets, turning one-based frame labels into zero-based indices, with -1 for the last frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Newtonsoft.Json;

public class ConnectorScrollItem : MonoBehaviour {
  /// <summary>
  /// On animated boards the players text is narrowed and the color button shifted left to make room
  /// for the frame inputs, which are hidden on other boards.
  /// </summary>
  private const float PLAYERS_TEXT_WIDTH_ANIMATED = 610f;
  private const float PLAYERS_TEXT_WIDTH_STATIC = 930f;

  private const float COLOR_BUTTON_STATIC_X = -220f;
  private const float COLOR_BUTTON_ANIMATED_X = -380f;

  /// <summary>
  /// Position of this row in its scroll, which is passed to DeleteConnector.
  /// </summary>
  private int index;

  private Toggle visibilityToggle;

  private Text playersText;
  private Text startFrameText;
  private Text endFrameText;

  private Image colorButton;
  private GameObject separator;

  private GameObject parentScrollRect;

  private ConnectorsScroll scroll;

  /// <summary>
  /// GUIDs of the connector's players in the chosen order. EditedConnectorCallback rebuilds them,
  /// and the edit button uses them to look the models up again.
  /// </summary>
  private Guid[] playerGuids;

  public void Initialize() {
    visibilityToggle = GetComponentInChildren<Toggle>(true);

    playersText = transform.Find("Connection List").GetComponent<Text>();
    playersText.text = "";

    startFrameText = transform.Find("Start Frame Input").GetComponentInChildren<UnityEngine.UI.Text>();
    // Frame labels are one-based: "1" is frame index 0, and the last label stands for index -1.
    startFrameText.text = "1";

    endFrameText = transform.Find("End Frame Input").GetComponentInChildren<UnityEngine.UI.Text>();
    endFrameText.text = DravatiaText.LAST_LABEL;

    colorButton = transform.Find("Color Button").GetComponent<UnityEngine.UI.Image>();
    colorButton.color = BoardManager.m_CurrentTeam1Model.m_Color1;

    separator = transform.Find("Separator").gameObject;
    separator.SetActive(true);

    SetForAnimated();
  }

  /// <summary>
  /// Hides the frame inputs on non-animated boards by deactivating their parent objects.
  /// </summary>
  private void SetForAnimated()
  {
    if(BoardManager.m_CurrentBoardView is AnimatedBoardView){
      startFrameText.transform.parent.gameObject.SetActive(true);
      endFrameText.transform.parent.gameObject.SetActive(true);
      playersText.rectTransform.SetSizeDeltaX(PLAYERS_TEXT_WIDTH_ANIMATED);
      colorButton.transform.SetLocalPositionX(COLOR_BUTTON_ANIMATED_X);
    }else{
      startFrameText.transform.parent.gameObject.SetActive(false);
      endFrameText.transform.parent.gameObject.SetActive(false);
      playersText.rectTransform.SetSizeDeltaX(PLAYERS_TEXT_WIDTH_STATIC);
      colorButton.transform.SetLocalPositionX(COLOR_BUTTON_STATIC_X);
    }
  }

  public void SetParentScroll(GameObject scrollObject, ConnectorsScroll connectorsScroll) {
    scroll = connectorsScroll;
    parentScrollRect = scrollObject;

    // Every nested VerticalScrollItem gets the parent scroll rect, including inactive ones.
    foreach (VerticalScrollItem scrollItem in GetComponentsInChildren<VerticalScrollItem>(true)) {
      scrollItem.parentScrollRect = parentScrollRect;
    }
  }

  public void SetIndex(int indexToSet) {
    index = indexToSet;
  }

  public void SetConnector(ConnectorView connector){
    PlayerModel[] connectorPlayers = connector.GetPlayerModels();
    // Reuses the edit callback so names and GUIDs are filled the same way as after a dialog edit.
    EditedConnectorCallback(connectorPlayers);

    colorButton.color = connector.color;

    visibilityToggle.isOn = connector.isVisible;

    startFrameText.text = (connector.startIndex + 1).ToString();
    // Connector indices are zero-based, with -1 meaning the last frame. For example, startIndex 0
    // and endIndex 4 show "1" and "5".
    endFrameText.text = (connector.endIndex == -1) ? DravatiaText.LAST_LABEL : (connector.endIndex + 1).ToString();
  }

  public void SetSeparator(bool active) {
    separator.SetActive(active);
  }

  public void OnColorButtonClicked() {
    //check if theres enough space for the usual way colorpicker arrow appears (down)
    Vector3 buttonPos = colorButton.transform.position;
    buttonPos = UIUtils.uiCamera.WorldToScreenPoint(buttonPos);
    // Uses up_center when the button's screen y minus the picker height is below 50, otherwise
    // down_center. For example, y 300 and height 280 give 20, so up_center is chosen.
    ColorPickerPopUp.ArrowPosition arrowPos = (buttonPos.y - PopUpController.Instance.colorPicker.GetRect().height) < 50 ? ColorPickerPopUp.ArrowPosition.up_center : ColorPickerPopUp.ArrowPosition.down_center;
    PopUpController.Instance.OpenColorPickerPopUp(null, EditedColorCallback, colorButton.color, arrowPos, colorButton.rectTransform.position);
  }

  public void OnEditButtonClicked() {
    // The dialog hands the newly chosen players back to EditedConnectorCallback.
    PlayerModel[] connectorPlayers = BoardManager.GetPlayerModelsByGuid(playerGuids);
    DialogController.Instance.OpenConnectorPlayerSelectionDialog(connectorPlayers, EditedConnectorCallback);
  }

  public void OnDeleteButtonClicked() {
    scroll.DeleteConnector(index);
  }

  public void EditedColorCallback(Color color) {
    colorButton.color = color;
  }

  public void EditedConnectorCallback(PlayerModel[] players) {
    playerGuids = new Guid[players.Length];

    string startFrameNames = "";
    // Joins the names with " - ", so two players give "A - B". An empty array gives empty text and
    // no GUIDs.
    for(int i = 0; i < players.Length; i++)
    {
      playerGuids[i] = players[i].m_UniqueId;
      if(!string.IsNullOrEmpty(startFrameNames))
        startFrameNames += " - ";
      startFrameNames += players[i].m_Name;
    }
    playersText.text = startFrameNames;
  }

  public void OnStartFrameButtonClicked()
  {
    DialogController.Instance.connectorsDialog.OpenStartFrameComboBox(this);
  }

  public void OnEndFrameButtonClicked()
  {
    DialogController.Instance.connectorsDialog.OpenEndFrameComboBox(this);
  }

  public void OnStartFrameSelected(object value, string text)
  {
    int startFrame = (int)value;
    startFrameText.text = text;
    DialogController.Instance.connectorsDialog.CloseFrameComboBox();
    int currentEnd = GetEndFrame();
    // If the current end now lies before the new start, the end takes the start's label. An end of
    // -1 (last) is never moved.
    if(currentEnd < startFrame && currentEnd != -1)
      endFrameText.text = text;
  }

  public void OnEndFrameSelected(object value, string text)
  {
    int endFrame = (int)value;
    endFrameText.text = text;
    DialogController.Instance.connectorsDialog.CloseFrameComboBox();
    // The last frame can never precede the start, so no adjustment is needed.
    if(endFrame == -1)
      return;
    if(GetStartFrame() > endFrame)
      startFrameText.text = text;
  }

  /// <summary>
  /// Drops the links to the scroll, its rect and the players. The widget references are kept.
  /// </summary>
  public void Clear() {
    scroll = null;
    parentScrollRect = null;
    playerGuids = null;
  }

  public Guid[] GetGuids(){
    return playerGuids;
  }
  public Color GetColor(){
    return colorButton.color;
  }
  public bool GetVisibility(){
    return visibilityToggle.isOn;
  }
  public int GetStartFrame(){
    if (string.IsNullOrEmpty(startFrameText.text))
      return -1;
    // Turns the one-based label into a zero-based index. Empty text gives -1.
    return int.Parse(startFrameText.text) - 1;
  }
  public int GetEndFrame(){
    if (string.IsNullOrEmpty(endFrameText.text))
      return -1;
    // The last-frame label also maps to -1.
    if(endFrameText.text.Equals(DravatiaText.LAST_LABEL))
      return -1;
    return int.Parse(endFrameText.text) - 1;
  }
}

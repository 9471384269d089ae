/*
 * Owns the list of text views on the board and creates, duplicates and releases them. AddNewText
 * builds each view's scene object through the game object manager and links it to a hidden input
 * field. It also sets the 2D scale from the last global camera and hides every renderer. CopyText
 * reuses that path and then copies the original's object state. RemoveText and Clear release the
 * scene objects.
 */
using System.Collections.Generic;
using UnityEngine;


public class TextObjects
{

	// List of text objects
	public List<TextView> textList;

	// Constructor
	public TextObjects()
	{
		textList = new List<TextView>();
	}
	
	/// <summary>
	/// The copy gets the same text, size, colours, rotation and display flags, except that the last
	/// property argument is 0. It goes on the current board view. Scale is copied before
	/// CopyObjectViewTo applies the rest of the original's object state.
	/// </summary>
	public void CopyText(TextView textView)
	{
		TextView.TextProperties textProperties = textView.GetTextProperties();		//convenient method...
		TextView tv = AddNewText(new ObjectModel(OBJECT_TYPE.TEXT), BoardManager.m_CurrentBoardView, new TextView.TextProperties(textProperties.text, 
														textProperties.width, textProperties.height, textProperties.isBgTransparent,
														textProperties.fontColor, textProperties.bgColor, textProperties.rotation, 
                                                        textProperties.showsIn3D,
                                                        textProperties.isBillboard,
														0
														));

		tv.m_AssociatedGameObject.transform.localScale = textView.m_AssociatedGameObject.transform.localScale;
		textView.CopyObjectViewTo(tv);		
    }

    // Adds a new text object
    public TextView AddNewText(ObjectModel textModel, BoardView boardView, TextView.TextProperties textProperties = null, bool verifyFontSize = false)
    {
        GameObject textGameObj = null;
        ObjectGameObject textObjectGameObject = null;

        // The view is animated when the board is an animation board.
        TextView tempTextView = new TextView(textModel, boardView.m_BoardType == BoardView.BOARD_TYPE.ANIMATION, false);
        tempTextView.SetTextProperties(textProperties);

        textGameObj = BoardManager.m_GameObjectManager.AddTextGameObject(tempTextView);

        if (textGameObj != null)
        {
            textObjectGameObject = textGameObj.GetComponentInChildren<ObjectGameObject>();
        }

        textList.Add(tempTextView);

        // The 2D scale follows the camera index of the last global camera.
        tempTextView.currentScale2D = SportsPositions.CameraObjectScales[BoardManager.lastGlobalCamera.cameraIndex];

        if (textGameObj != null && textObjectGameObject != null)
        {
            textObjectGameObject.SetObjectView(tempTextView);
            tempTextView.m_AssociatedGameObject = textGameObj;
            tempTextView.associatedInputField = TextToolbarController.Instance.InstantiateNewInputField();
            tempTextView.associatedInputField.gameObject.SetActive(false);
            tempTextView.SetGameObjectProperties(verifyFontSize);
        }

        // All renderers start disabled, so a new text stays hidden until something enables it.
        foreach (Renderer r in textGameObj.GetComponentsInChildren<Renderer>())
            r.enabled = false;

        return tempTextView;
    }
    
    public TextView AddNewText(ObjectModel textModel)
    {
        return AddNewText(textModel, BoardManager.m_CurrentBoardView);
    }

    // Removes the associated game object and the TextObject from its parent's list
    public void RemoveText(TextView textView)
    {
        // Only a view that was in this list is released, so removing it twice does nothing the
        // second time.
        if (textList.Remove(textView))
        {
            TextToolbarController.ReleaseTextView(textView);
            textView.ReleaseGameObject();
        }
    }

    /// <summary>
    /// Releases every game object before emptying the list; the input fields are not released
    /// through TextToolbarController here.
    /// </summary>
    public void Clear()
    {
        foreach (TextView tView in textList)
        {
            tView.ReleaseGameObject();
        }

        textList.Clear();
    }
}

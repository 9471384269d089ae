/*
 * Keeps a list of stroke objects together with a first frame and a frame count, and shows, hides,
 * adds or removes those strokes as a group. DeleteStrokes also removes each stroke's ink from the
 * ink overlay of the current animated board view before emptying the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimatedBoardFrameModel
{
    
    List<StrokeGameObject> m_StrokeList;
    int                    m_NumberOfFrames;
    int                    m_FirstFrame;

  public AnimatedBoardFrameModel( int a_FrameNumber ){
    m_StrokeList = new List<StrokeGameObject>();
  }
  
  public void AddStroke(StrokeGameObject s){
    m_StrokeList.Add(s);
  }
  
  /// <summary>
  /// Strokes match by the Id of their associated stroke, not by object reference. Only the first
  /// match is removed, and the method returns at once so the foreach does not continue over a list
  /// it has just changed.
  /// </summary>
  public void RemoveStroke(StrokeGameObject s){
    foreach(StrokeGameObject sf in m_StrokeList){
      if(sf.m_AssociatedStroke.Id == s.m_AssociatedStroke.Id){
        m_StrokeList.Remove (sf);
        return;
      }
    }
  }
  
  public void ShowStrokes(bool aUpdateWPFFieldView){
    foreach(StrokeGameObject stroke in m_StrokeList)
    {
        stroke.Show ();
    }
    
  }
  
  public void HideStrokes(bool aUpdateWPFFieldView){
    foreach(StrokeGameObject stroke in m_StrokeList)
    {
        stroke.Hide ();
    }
  }
  
  public void DeleteStrokes(){
    InkOverlay lvInkOverlay = AnimatedBoardManager.m_CurrentAnimatedBoardView.m_InkOverlay;
    int i;
    
    for(i=0; i<m_StrokeList.Count; i++){
      lvInkOverlay.DeleteStroke(m_StrokeList[i].m_AssociatedStroke);
    }
    
    m_StrokeList.Clear ();
  }
  
  public void SetStrokesFromFile(List<StrokeGameObject> a_List)
  {
    // Stores the caller's list object itself, so later changes made through either reference show
    // in both.
    m_StrokeList = a_List;
  }
  
  public List<StrokeGameObject> Strokes
  {
    get
    {
        return m_StrokeList;
    }

  }
  
  public int NumberOfFrames{
    get
    {
        return m_NumberOfFrames;
    }
    set
    {
        m_NumberOfFrames = value;
    }
  }

  public int FirstFrame{
    get
    {
        return m_FirstFrame;
    }
    set
    {
        m_FirstFrame = value;
    }
  }
}

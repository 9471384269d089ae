/*
 * Holds the timed ink strokes of the current video in a singleton. Additions and removals are
 * queued in two auxiliary lists and applied to m_strokesList only by updateStrokeList. That method
 * inserts clones by start time, deletes entries by stroke id, and recomputes the indices after
 * deletions. m_eIndex advances past strokes whose start time has been reached, and m_sIndex past
 * strokes that have ended or been erased with a matching strokeInCanvas flag; the two bound the
 * strokes still to consider. Every removal also takes the matching stroke off both ink overlays of
 * videoStage.
 */
using System;
using System.Collections.Generic;
using System.Windows.Ink;
using System.Windows;
using System.Linq;
using System.Windows.Controls;

namespace videoAnalysis
{
    class inkList
    {
        //Guid´s for private values in the ink
        public static Guid GUID_startTime = new Guid("7CCE8E10-E3AC-4a39-8CA6-D2F2C858F3D2");
        public static Guid GUID_endTime = new Guid("675829C3-912C-475b-84D2-7F6CAAA1EB9A");
        public static Guid GUID_eraseTime =  new Guid("E8DA7F23-0E87-4b5e-B620-9B5308F2E964");
        public static Guid GUID_strokeId =   new Guid("AFB2BFA4-E1EA-11DE-81EC-3BCA55D89593");
        public static Guid GUID_strokeType = new Guid("2848e240-e5b5-11de-8a39-0800200c9a66");
        public static Guid GUID_strokeIndex = new Guid("47d36b20-e5b6-11de-8a39-0800200c9a66");
        public static Guid GUID_strokeInCanvas = new Guid("3552f340-e5ba-11de-8a39-0800200c9a66");
        public static Guid GUID_isDashed = new Guid("5159644c-67f7-46c8-a96f-99a4262bb1f0");
        public static Guid GUID_sameLine = new Guid("8445f2b0-5a31-4d42-900c-11613e24f3a4");
        public static Guid GUID_isPause = new Guid("0391f029-c901-495b-9219-6f00f42a572a");
        public static Guid GUID_resolution = new Guid("bb35d189-cd49-4b43-90ce-ddff23db0f19");

        private static inkList singletonInstance = null; //instance that keeps the strokes
        public List<Stroke> m_strokesList = new List<Stroke>();

        /// <summary>
        /// Strokes queued by addStrokeToList; updateStrokeList merges them and then clears this
        /// list.
        /// </summary>
        public List<Stroke> m_addStrokeAuxList = new List<Stroke>();
        /// <summary>
        /// Strokes queued for deletion; updateStrokeList matches them to stored strokes by their
        /// strokeId data.
        /// </summary>
        public List<Stroke> m_removeStrokeAuxList = new List<Stroke>();
        /// <summary>
        /// Incremented once per added stroke and never reset in this class, so ids differ within
        /// one instance.
        /// </summary>
        public int m_StrokesId = 0;  //Id of each pair of stroke / eraser
        public int m_sIndex = 0; //index to keep track of the strokes drawn in the video stage
        /// <summary>
        /// Number of leading strokes whose start time is at or before the last position passed to
        /// updateEndIndex; it only grows until reset.
        /// </summary>
        public int m_eIndex = 0;
        /// <summary>
        /// Every construction replaces the singleton, so getInstance returns the most recently
        /// created instance.
        /// </summary>
        public inkList()
        {
            singletonInstance = this;

        }

        /// <summary>
        /// On first use the constructor runs and stores itself in singletonInstance.
        /// </summary>
        public static inkList getInstance() {

            if (singletonInstance == null)
            {
                new inkList();
            }
            return singletonInstance;
        }

        /// <summary>
        /// Queues removal of every stored stroke whose sameLine string equals that of s, s's own
        /// entry included. It does nothing when s has no sameLine data.
        /// </summary>
        public void removeStrokeListByStartTime(Stroke s) 
        {
            if (s.ContainsPropertyData(inkList.GUID_sameLine))
            {
                List<Stroke> toRemove = new List<Stroke>();
                toRemove = m_strokesList.FindAll(delegate(Stroke i) { return i.ContainsPropertyData(inkList.GUID_sameLine) && (string)i.GetPropertyData(inkList.GUID_sameLine) == (string)s.GetPropertyData(GUID_sameLine); });
                foreach (Stroke stroke in toRemove) {
                    removeStrokeFromList(stroke);
                }
            }      
        }

        /// <summary>
        /// Records the overlay width and the next id on the stroke. The same id goes onto
        /// CustomStylusInput.currentStroke when one exists, so both carry one id. updateStrokeList
        /// later reads GUID_startTime from this stroke, so that data must be set before the merge.
        /// </summary>
        public void addStrokeToList(Stroke s)
        {
            s.AddPropertyData(GUID_resolution, videoStageNS.videoStage.getInstance().inkCanvasOverlay.Width);

            s.AddPropertyData(GUID_strokeId, m_StrokesId);
            if (CustomStylusInput.currentStroke != null)
            {
                CustomStylusInput.currentStroke.AddPropertyData(GUID_strokeId, m_StrokesId);
            }
            m_StrokesId++;
            m_addStrokeAuxList.Add(s);
        }

        /// <summary>
        /// Takes the canvas copies found by videoStage off both overlays, then queues s. The list
        /// entry itself is removed in updateStrokeList by strokeId, so s needs id data.
        /// </summary>
        public void removeStrokeFromList(Stroke s)
        {
            Stroke strokeInCanvas = videoStageNS.videoStage.getInstance().FindStrokeInCanvas(s);
            Stroke strokeInSecondaryCanvas = videoStageNS.videoStage.getInstance().FindStrokeInSecondCanvas(s);
            if (strokeInSecondaryCanvas != null)
            { 
                videoStageNS.videoStage.getInstance().secondaryVideoInkCanvasOverlay.Strokes.Remove(strokeInSecondaryCanvas);
            }
            if (strokeInCanvas != null) { 
                videoStageNS.videoStage.getInstance().inkCanvasOverlay.Strokes.Remove(strokeInCanvas); 
            }
            m_removeStrokeAuxList.Add(s);
        }

        /// <summary>
        /// Queues every stored stroke for deletion and takes each off the canvases; m_strokesList
        /// empties only at the next updateStrokeList.
        /// </summary>
        public void clearStrokeList() 
        {
            for (int i = 0; i < m_strokesList.Count; i++)
            {
                Stroke strokeInCanvas = videoStageNS.videoStage.getInstance().FindStrokeInCanvas(m_strokesList[i]);
                Stroke strokeInSecondaryCanvas = videoStageNS.videoStage.getInstance().FindStrokeInSecondCanvas(m_strokesList[i]);
                if (strokeInSecondaryCanvas != null)
                {
                    videoStageNS.videoStage.getInstance().secondaryVideoInkCanvasOverlay.Strokes.Remove(strokeInSecondaryCanvas);
                }
                if (strokeInCanvas != null)
                {
                    videoStageNS.videoStage.getInstance().inkCanvasOverlay.Strokes.Remove(strokeInCanvas);
                }
                m_removeStrokeAuxList.Add(m_strokesList[i]);
            }
        }
        /// <summary>
        /// Clears both overlays and the text boxes and resets the indices; m_strokesList and the
        /// queues are left as they are.
        /// </summary>
        public void RemoveAllInkFromCanvas() {
            videoStageNS.videoStage.getInstance().secondaryVideoInkCanvasOverlay.Strokes.Clear();
            videoStageNS.videoStage.getInstance().inkCanvasOverlay.Strokes.Clear();
            clearAllIndex(); //cada vez que limpa o canvas, os indices são resetados senão o programa deixa de desenhar
            videoStageNS.videoStage.getInstance().m_tbManager.removeAllTbFromCanvas();
        }

        public void removeAllStrokeFromList(StrokeCollection sList)
        {
            // The strokes are copied first, so the loop is not affected if sList is one of the
            // canvas collections edited below.
            List<Stroke> sl = new List<Stroke>();
            foreach (Stroke s in sList)
            {
                sl.Add(s);
            }
            foreach (Stroke s in sl)
            {
                Stroke stroke = s;

                Stroke strokeInCanvas = videoStageNS.videoStage.getInstance().FindStrokeInCanvas(stroke);
                Stroke strokeInSecondaryCanvas = videoStageNS.videoStage.getInstance().FindStrokeInSecondCanvas(stroke);
                if (strokeInSecondaryCanvas != null)
                {
                    videoStageNS.videoStage.getInstance().secondaryVideoInkCanvasOverlay.Strokes.Remove(strokeInSecondaryCanvas);
                }
                if (strokeInCanvas != null)
                {
                    videoStageNS.videoStage.getInstance().inkCanvasOverlay.Strokes.Remove(strokeInCanvas);
                }
                 
                m_removeStrokeAuxList.Add(stroke);
            }
            sl = null;
        }

        /// <summary>
        /// Example merge: stored start times [10, 30] and a queued stroke at 20 give [10, 20, 30],
        /// because it goes before the first later start. Equal start times go after existing ones,
        /// since the test is strict. Clones are stored, so later changes to the queued object do
        /// not reach the list.
        /// </summary>
        public void updateStrokeList(long currentVideoPosition) 
        {
            bool positionFound = false;


            for (int i = 0; i < m_addStrokeAuxList.Count; i++)
            {//updates Strokes List with new strokes
                Stroke s = m_addStrokeAuxList[i];
                positionFound = false;
                for (int k = 0; k < m_strokesList.Count; k++)
                {
                    if ((long)m_strokesList[k].GetPropertyData(GUID_startTime) > (long)s.GetPropertyData(GUID_startTime))
                    {
                        m_strokesList.Insert(k, s.Clone());
                        positionFound = true;
                        break;
                    }
                }
                if (!positionFound)
                    m_strokesList.Add(s.Clone());
            }

            // Additions run first, so a stroke added and removed in the same batch ends up absent.
            // Each queued removal deletes at most the first entry with an equal id, and one
            // without a match is ignored.
            for (int i = 0; i < m_removeStrokeAuxList.Count; i++)
            {//update List with removed strokes
                Stroke s = m_removeStrokeAuxList[i];
                for (int k = 0; k < m_strokesList.Count; k++)
                {
                    if ((int)m_strokesList[k].GetPropertyData(GUID_strokeId) == (int)s.GetPropertyData(GUID_strokeId))
                    {
                        m_strokesList.RemoveAt(k);
                        break;
                    }
                } 
            }
            // Only deletions trigger a full recompute from index 0 at the given position.
            if (m_removeStrokeAuxList.Count > 0)
                RecalculateIndexes(currentVideoPosition);

            // Both queues are emptied, so each pending change is applied once.
            m_addStrokeAuxList.Clear();
            m_removeStrokeAuxList.Clear();
        }

        /// <summary>
        /// Advances m_sIndex over leading strokes that are finished at the position. One case is a
        /// stroke never erased (eraseTime long.MaxValue) with its end before the position and
        /// strokeInCanvas true. The other is an erased stroke whose later of end and erase time
        /// lies before the position, with strokeInCanvas false. It stops at the first stroke
        /// failing both. Example: position 100, first stroke ends at 50, never erased and in the
        /// canvas, so it is skipped; a next stroke ending at 150 stops the loop.
        /// </summary>
        public void updateStartIndex(long currentVideoPosition) 
        {
            for (int i = m_sIndex; i < m_strokesList.Count; i++)
            {
                long startTime = (long)m_strokesList[i].GetPropertyData(GUID_startTime);
                long endTime = (long)m_strokesList[i].GetPropertyData(GUID_endTime);
                long eraseTime = (long)m_strokesList[i].GetPropertyData(GUID_eraseTime);
                if (((eraseTime == long.MaxValue) && (endTime < currentVideoPosition) && ((bool)m_strokesList[i].GetPropertyData(GUID_strokeInCanvas)))
                    || (eraseTime < long.MaxValue) && (Math.Max(endTime, eraseTime) < currentVideoPosition) && !((bool)m_strokesList[i].GetPropertyData(GUID_strokeInCanvas)))
                    m_sIndex++; 
                else break;                
            }            
        }

        /// <summary>
        /// Same test as updateStartIndex, but the position and the stored times are all cut to
        /// whole milliseconds before comparing.
        /// </summary>
        public void updateStartIndexSync(long currentVideoPosition) 
        {
            // This uses TimeSpan.TotalMilliseconds, the whole position. Example: 2.5 s gives 2500.
            long currentVideoPosition_milisec = (long)TimeSpan.FromTicks(currentVideoPosition).TotalMilliseconds;
            for (int i = m_sIndex; i < m_strokesList.Count; i++)
            {
                long startTime = (long)TimeSpan.FromTicks((long)m_strokesList[i].GetPropertyData(GUID_startTime)).TotalMilliseconds;
                long endTime = (long)TimeSpan.FromTicks((long)m_strokesList[i].GetPropertyData(GUID_endTime)).TotalMilliseconds;
                // long.MaxValue is kept unconverted, because it is the "never erased" marker
                // tested below.
                long eraseTime = (long)m_strokesList[i].GetPropertyData(GUID_eraseTime) == long.MaxValue ? long.MaxValue : (long)TimeSpan.FromTicks((long)m_strokesList[i].GetPropertyData(GUID_eraseTime)).TotalMilliseconds;
                if (((eraseTime == long.MaxValue) && (endTime < currentVideoPosition_milisec) && ((bool)m_strokesList[i].GetPropertyData(GUID_strokeInCanvas)))
                    || (eraseTime < long.MaxValue) && (Math.Max(endTime, eraseTime) < currentVideoPosition_milisec) && !((bool)m_strokesList[i].GetPropertyData(GUID_strokeInCanvas)))
                    m_sIndex++;
                else break;
            }
        }

        public void clearAllIndex() 
        {
            m_sIndex = 0;
            m_eIndex = 0;
        }

        /// <summary>
        /// Sets strokeInCanvas to false on every stored stroke.
        /// </summary>
        public void clearVisibleProperty()
        {
            for (int i = 0; i < getInstance().m_strokesList.Count; i++)
            {
                getInstance().m_strokesList[i].AddPropertyData(inkList.GUID_strokeInCanvas, false);
            }
        }
        /// <summary>
        /// Counts strokes from m_eIndex onward whose start is at or before the position, stopping
        /// at the first later one, so it depends on start-time order. Example: starts [10, 20, 30],
        /// position 20 and m_eIndex 0 give m_eIndex 2.
        /// </summary>
        public void updateEndIndex(long currentVideoPosition) 
        {
            for (int i = m_eIndex; i < m_strokesList.Count; i++)
            {
                long startTime = (long)m_strokesList[i].GetPropertyData(GUID_startTime);
                if (startTime <= currentVideoPosition)
                    m_eIndex = Math.Min(m_eIndex + 1, m_strokesList.Count);
                else break;
            }

        }

        /// <summary>
        /// Millisecond version of updateEndIndex, with the position and start times cut to whole
        /// milliseconds.
        /// </summary>
        public void updateEndIndexSync(long currentVideoPosition) 
        {
            long currentVideoPosition_milisec = (long)TimeSpan.FromTicks(currentVideoPosition).TotalMilliseconds;
            for (int i = m_eIndex; i < m_strokesList.Count; i++)
            {
                long startTime = (long)TimeSpan.FromTicks((long)m_strokesList[i].GetPropertyData(GUID_startTime)).TotalMilliseconds;
                if (startTime <= currentVideoPosition_milisec)
                    m_eIndex = Math.Min(m_eIndex + 1, m_strokesList.Count);
                else break;
            }
        }

        /// <summary>
        /// The update methods only move forward, so this restarts both indices at 0 and rescans up
        /// to the given position.
        /// </summary>
        public void RecalculateIndexes(long currentVideoPosition) 
        {
            m_sIndex = 0;
            m_eIndex = 0;
            updateStartIndex(currentVideoPosition);
            updateEndIndex(currentVideoPosition);
        }

        /// <summary>
        /// Recomputes the indices for position 0 first, while the old strokeInCanvas flags still
        /// apply, and only then marks every stroke as not in the canvas.
        /// </summary>
        public void ResetInkListState() {  
            //Reset indexes
            RecalculateIndexes(0); //recalculate the the 2 indexes for the next iteration

            //Removing strokes visibles in the canvas
            for (int i = 0; i < m_strokesList.Count; i++)
            {
                m_strokesList[i].AddPropertyData(GUID_strokeInCanvas, false);
            }
        }

        /// <summary>
        /// Linear search by id returning the first match, or null when no stored stroke has that
        /// id.
        /// </summary>
        public Stroke GetStrokeFromId(int strokeId)
        {
            for (int i = 0; i < m_strokesList.Count; i++)
            {
                Stroke currentStroke = m_strokesList[i];
                if ((int)currentStroke.GetPropertyData(GUID_strokeId) == strokeId)
                    return currentStroke;
            }
            return null;
        }
        
        /// <summary>
        /// Copies every property-data entry of source onto target.
        /// </summary>
        public static void  CopyStrokeAttributes(Stroke target, Stroke source) {
            foreach (Guid g in source.GetPropertyDataIds()) {
                target.AddPropertyData(g,source.GetPropertyData(g));
            }
        }

        public enum InkKind
        {
            Normal,
            Laser
        }
    }
}

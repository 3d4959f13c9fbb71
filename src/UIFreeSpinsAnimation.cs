/*
 * On each spin, counts bonus marks in every reel's preset result and, when there are at least two,
 * prolongs the rotation of the later reels and animates the bonus sprites as reels stop.
 * OnSpinEvent fills the shared state (marksCount, the reel indices holding marks, minBarabanId,
 * canAnimate) before any reel stops, and OnBarababanStop reads it as each reel halts. OnStopEvent
 * animates every bonus sprite once more when exactly two marks were found. The three static
 * subscriptions made in Start are removed in OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIFreeSpinsAnimation : MonoBehaviour
{
    public UISlotController slotController;
    private bool canAnimate;     
    private int marksCount;
    private int minBarabanId;
    private List<int> marksOnBarabans = new List<int>();
    private EExtraMarkType mark_for_action = EExtraMarkType.bonus;
    
    private void Start()
    {
        UIBaraban.OnBarababanStop += OnBarababanStop;
        UISlotController.OnSpinEvent += OnSpinEvent;
        UISlotController.OnStopEvent += OnStopEvent;
    }

    private void OnSpinEvent()
    {
        canAnimate = false;
        marksCount = 0;
        // A fresh list each spin keeps indices from the previous spin out of the Contains check in
        // OnBarababanStop.
        marksOnBarabans = new List<int>();
        
        for (int i = 0; i < slotController.barabans.Length; i++){
            UIBaraban baraban = slotController.barabans[i];
            List<MarkInfo> marks = baraban.GetMarksResult();            
            marks.ForEach((MarkInfo mark) => {
               if (mark.markType == mark_for_action) { 
                   marksCount++;
                   // A reel holding two marks is added twice, so the list can contain duplicates
                   // and its length always equals marksCount.
                   marksOnBarabans.Add(i);
               }
            });
        }
        
        canAnimate = marksCount >= 2;
        if (canAnimate) {
            marksOnBarabans.Sort();
            // Example with five reels and marks on reels 0 and 2: the sorted list is [0,2], so
            // this picks 2. It is not the last reel (4), and two marks add one, so reels 3 and 4
            // are prolonged. With marks on 0, 1 and 3, the third entry is 3 and no one is added,
            // so reels 3 and 4 are prolonged.
            minBarabanId = marksOnBarabans[marksOnBarabans.Count - 1];
            if (marksOnBarabans.Count >= 3) { minBarabanId = marksOnBarabans[2]; }
            // When the chosen reel is the last one, no reel can be prolonged, and canAnimate stays
            // false, so stop-time highlights are skipped too.
            if (minBarabanId == slotController.barabans.Length - 1) { canAnimate = false; return; }
            minBarabanId = minBarabanId + (marksCount == 2 ? 1 : 0);
            for (int i = 0; i < slotController.barabans.Length; i++) {
                if (i >= minBarabanId) {
                    slotController.barabans[i].PrologRotation(2.2f);
                }                    
            }
        }
    }
    
    private void OnBarababanStop(UIBaraban baraban)
    {                
        // The looping rotation sound starts when the reel just before the first prolonged reel
        // stops.
        if (canAnimate && baraban.id == minBarabanId - 1) {
            SoundManager.PlayFX("bonus_rotation", true, 1f, 0.6f);
        }  
        
        // The reel's id is compared with the array indices stored in OnSpinEvent.
        if (canAnimate && marksOnBarabans.Contains(baraban.id)) {
            foreach (var sprite in baraban.GetSpritesResult()) {
                if (sprite.markInfo.markType == mark_for_action) {
                    sprite.AnimateExtra();
                }
            }
        }
    }
    
    private void OnStopEvent()
    {
        if (marksCount == 2) { // anim play only on two marks on barabans
            for (int i = 0; i < slotController.barabans.Length; i++) {
                foreach (var sprite in slotController.barabans[i].GetSpritesResult()) {
                    if (sprite.markInfo.markType == mark_for_action) {
                        sprite.AnimateExtra();
                    }
                }
            }
        }
    }
    
    private void OnDestroy()
    {
        UIBaraban.OnBarababanStop -= OnBarababanStop;
        UISlotController.OnSpinEvent -= OnSpinEvent;
        UISlotController.OnStopEvent -= OnStopEvent;
    }
}

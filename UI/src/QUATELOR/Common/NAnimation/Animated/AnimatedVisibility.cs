/*
 * Shows and hides an object through the visible flag. On an object with a UIRect, hiding sets
 * alpha to 0 and disables any AnimatedAlpha and AnimatedColor on it, so they cannot restore the
 * alpha; showing restores the cached alpha and enables them again. Without a UIRect the object is
 * moved to a far-off local position and back. Setting Visible applies at once, while a direct
 * write to the field is picked up by LateUpdate. OnDisable puts the shown look back.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.Animated
{
 [ExecuteInEditMode]
 public class AnimatedVisibility : MonoBehaviour
 {
     public bool AlphaMaxOnStart;
     
     [SerializeField] 
     private Vector3 _cachedPosition;
     
     [SerializeField] 
     private float _cachedAlpha;
     [SerializeField] 
     private UIRect _rect;
     
     [SerializeField] 
     private AnimatedAlpha _componentAnimatedAlpha;
     [SerializeField] 
     private AnimatedColor _componentAnimatedColor;
 
     private bool _isNGUIObject;
     private bool _cachedVisible;
     public bool visible = true;
 
     /// <summary>
     /// Parking spot for objects without a UIRect. OnEnable does not cache the position while the
     /// object sits here, so the parked spot never replaces the real position.
     /// </summary>
     private readonly Vector3 _invisiblePosition = new Vector3(20000,20000,0);
 
     public bool Visible
     {
         get => visible; set
         {
             visible = value;
             SetVisibility();
         }
     }
 
     protected virtual void OnEnable()
     {
         if (_rect == null)
             _rect = GetComponent<UIRect>();
 
         if (_rect == null)
         {
             _isNGUIObject = false;
 
             Vector3 pos = transform.localPosition;
 
             if (pos != _invisiblePosition)
             {
                 _cachedPosition = pos;
             }
         }
         else
         {
             _isNGUIObject = true;
 
             // Alpha is read from the rect only while visible, since a hidden rect has alpha 0.
             if (visible)
                 _cachedAlpha = _rect.alpha;
             
             if (AlphaMaxOnStart)
                 _cachedAlpha = 1;
 
             if (_componentAnimatedAlpha == null)
                 _componentAnimatedAlpha = GetComponent<AnimatedAlpha>();
 
             if (_componentAnimatedColor == null)
                 _componentAnimatedColor = GetComponent<AnimatedColor>();
 
             // Later steps win: AnimatedAlpha's value beats AnimatedColor's alpha, which beats
             // AlphaMaxOnStart and the rect's own alpha.
             if (_componentAnimatedColor)
                 _cachedAlpha = _componentAnimatedColor.Color.a;
 
             if (_componentAnimatedAlpha)
                 _cachedAlpha = _componentAnimatedAlpha.alpha;
         }
 
         SetVisibility();
     }
 
     public void LateUpdate()
     {
         // Checks only every fifth frame (5, 10, 15, …), so a direct write to visible can take up
         // to four frames to show.
         if (Time.frameCount % 5 != 0)
             return;
 
         // Compares against the last applied state, so an unchanged flag is not applied again.
         if (visible != _cachedVisible)
         {
             SetVisibility();
         }
         
         _cachedVisible = visible;
     }
     
     public void SetVisibility()
     {
         if (visible)
         {
             if (_isNGUIObject)
             {
                 _rect.alpha = _cachedAlpha;
 
                 if (_componentAnimatedColor)
                     _componentAnimatedColor.enabled = true;
 
                 if (_componentAnimatedAlpha)
                     _componentAnimatedAlpha.enabled = true;

             }
             else
             {
                 transform.localPosition = _cachedPosition;
             }
         }
         else
         {
             if (_isNGUIObject)
             {
                 _rect.alpha = 0;
 
                 if (_componentAnimatedColor)
                     _componentAnimatedColor.enabled = false;
 
                 if (_componentAnimatedAlpha)
                     _componentAnimatedAlpha.enabled = false;
             }
             else
             {
                 transform.localPosition = _invisiblePosition;
             }
         }
 
         // Records the applied state, so LateUpdate does not apply the same state again.
         _cachedVisible = visible;
     }
     
     /// <summary>
     /// Whatever visible is, disabling restores the cached alpha or position and re-enables the
     /// animators. OnEnable later applies the flag again.
     /// </summary>
     protected void OnDisable()
     {
         if (_isNGUIObject)
         {
             _rect.alpha = _cachedAlpha;
 
             if (_componentAnimatedColor)
                 _componentAnimatedColor.enabled = true;
 
             if (_componentAnimatedAlpha)
                 _componentAnimatedAlpha.enabled = true;
 
         }
         else
         {
             transform.localPosition = _cachedPosition;
         }

     }
 }
}

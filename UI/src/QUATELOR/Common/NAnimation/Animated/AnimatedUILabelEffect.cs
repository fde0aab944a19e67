/*
 * Pushes EffectColor and EffectDistance onto the UILabel's effect in LateUpdate, also in edit
 * mode. It writes a value only when it differs from the one last written. OnEnable seeds the cache
 * from the label, so nothing is written until the fields differ from the label's own values.
 * Subclasses extend each pass through OnLateUpdate.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.Animated
{
	[ExecuteInEditMode]
	[System.Serializable]
	public class AnimatedUILabelEffect : MonoBehaviour
	{    
	    public UnityEngine.Color EffectColor;
	
	    private UnityEngine.Color _cachedEffectColor = Color.black;
	    private UILabel _label;
	    public UnityEngine.Vector2 EffectDistance;
	    private UnityEngine.Vector2 _cachedEffectDistance = Vector2.zero;	
	
	    public Vector2 m_EffectDistance
	    {
	        get => EffectDistance;
	        set => EffectDistance = value;
	    }
	    
	    public Color m_EffectColor
	    {
	        get => EffectColor;
	        set => EffectColor = value;
	    }
	    
	    protected virtual void OnEnable()
	    {
	        if (_label == null)
	            _label = GetComponent<UILabel>();
	
	        if (_label != null)
	        {
	            _cachedEffectColor = _label.effectColor;
	            _cachedEffectDistance = _label.effectDistance;
	        }
	
	        // Runs a pass at once, so field values that differ from the label's are applied on
	        // enable without waiting a frame.
	        LateUpdate();
	    }
	
	    protected void LateUpdate()
	    {
	        if (_label == null)
	            return;
	
	        // With no effect style nothing is written and the cache keeps its old value, so
	        // pending changes apply once a style is set; OnLateUpdate is skipped too.
	        if (_label.effectStyle == UILabel.Effect.None)
	            return;
	
	        if (_cachedEffectColor != EffectColor)
	        {
	            _label.effectColor = EffectColor;
	            _cachedEffectColor = EffectColor;
	        }
	
	        if (_cachedEffectDistance != EffectDistance)
	        {
	            _label.effectDistance = EffectDistance;
	            _cachedEffectDistance = EffectDistance;
	        }
	
	        OnLateUpdate();
	    }
	
	    /// <summary>
	    /// Runs only after both values have been synced on a label that has an effect style.
	    /// </summary>
	    protected virtual void OnLateUpdate()
	    {
	
	    }
	}
}

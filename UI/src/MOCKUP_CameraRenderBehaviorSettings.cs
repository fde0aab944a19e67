/*
 * Binds two sliders and a button to the shared CameraRenderBehavior. On enable, the sliders load
 * its blur iterations and render size ratio. Slider changes only update the labels and the pending
 * values. Apply writes those values back and calls ChangeQuality.
 */
using UnityEngine;
using Core.Utilities.Extensions;

public class MOCKUP_CameraRenderBehaviorSettings : MonoBehaviour
{

	[SerializeField]
	private UISlider _blurSlider;
	[SerializeField]
	private UISlider _resolutionSlider;
	[SerializeField]
	private UIButton _applyButton;
	[SerializeField]
	private UILabel _blurLabel;
	[SerializeField]
	private UILabel _resolutionLabel;

	private int _blur;
	private int _resolutionRatio;
	private const int _maxBlurIterations = 5;

	void OnEnable( )
	{
		// Six steps give blur values 0 through 5, so 3 iterations loads as a slider value of 0.6.
		_blurSlider.numberOfSteps = ( _maxBlurIterations + 1 );
		_blurSlider.value = ( CameraRenderBehavior.Instance.BlurIterations / ( float )_maxBlurIterations );
		_resolutionSlider.value = CameraRenderBehavior.Instance.RenderSizeRatioOriginal;

		// Called directly so the labels and pending values match the loaded sliders even if no
		// change event fires.
		BlurChanged( );
		ResolutionChanged( );

		_blurSlider.onChange.AddIfNotPresent( BlurChanged );
		_resolutionSlider.onChange.AddIfNotPresent( ResolutionChanged );
		_applyButton.onClick.AddIfNotPresent( ApplySettings );
	}

	void OnDisable( )
	{
		_blurSlider.onChange.RemoveIfPresent( BlurChanged );
		_resolutionSlider.onChange.RemoveIfPresent( ResolutionChanged );
		_applyButton.onClick.RemoveIfPresent( ApplySettings );
	}

	private void ResolutionChanged( )
	{
		// A slider value of 0.754 becomes 75, which Apply stores back as 0.75.
		_resolutionRatio = Mathf.RoundToInt( 100f * _resolutionSlider.value );
		_resolutionLabel.text = ( "RESOLTUION: " + _resolutionRatio + "%" );
	
	}

	private void BlurChanged( )
	{
		_blur = Mathf.RoundToInt( _blurSlider.value * _maxBlurIterations );
		_blurLabel.text = ( "BLUR: " + _blur );
	}

	private void ApplySettings( )
	{
		CameraRenderBehavior.Instance.BlurIterations = _blur;
		CameraRenderBehavior.Instance.RenderSizeRatioOriginal = _resolutionRatio * 0.01f;

		CameraRenderBehavior.Instance.ChangeQuality( );
	}

}

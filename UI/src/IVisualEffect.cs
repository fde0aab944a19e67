/// <summary>
/// Interface exposing a VisualEffect context, a settable effect type, and Play and Stop.
/// </summary>
public interface IVisualEffect
{
	VisualEffect Context { get; }
	VisualEffectType Type { get; set; }

	void Play();
	void Stop();
}

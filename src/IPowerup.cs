/// <summary>
/// A power the gull switches on at pickup and steps each frame while it runs.
/// </summary>
public interface IPowerup
{
	void Activate(bool Enabled);
	void Step();
	bool Enabled { get; }
}

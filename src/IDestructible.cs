using System;

// An object that removes itself from play (back to its pool, or destroyed).
public interface IDestructible
{
	void Destruct();

	event Action Destructed;
}

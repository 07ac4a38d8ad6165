/*
 * Per-slot equipment contract. Startup, Emit and Valid each take an Action callback, and
 * Cell2EmitBullet turns cells into bullets for a slot.
 */
using System;
using System.Collections.Generic;
using mg;


namespace Beast.Battle {
	public interface IEquipmentFlow {

		void Startup(int slot, Action callback);

		void Emit(int slot, List<Bullet> bullets, Action callback);

		void Valid(int slot, List<Bullet> bullets, Action callback);

		void UnlockSlot(int slot);

		List<Bullet> Cell2EmitBullet(List<MGCell> cells, int slot);
	}
}

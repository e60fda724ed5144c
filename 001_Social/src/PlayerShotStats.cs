/*
 * Mutable record of one player's shot: dropped and affected pin counts, boost score, velocity
 * multiplier, bounces, last and peak pin velocity, and a strike bonus flag. Each property is a
 * plain get/set over its field with no checks, so callers must keep any ranges, and any relations
 * between the counts, themselves.
 */
using System;

public class PlayerShotStats {
	private int _totalDroppedPins;
	private int _affectedPinsCount;
	private int _boostScore;
	//By default the velocity Multiplier is 1, if there is a boost it gets affected.
	private int _velocityMultiplier = 1;
	private int _totalBounces;
	
	/// <summary>
	/// These two are independent; nothing here keeps the last pin velocity at or below the maximum.
	/// </summary>
	private float _maxVelocity;
	private float _lastPinVelocity;
	
	private bool _hasStrikeBonus = false;
	
	#region Setters and Getters 
		public int TotalDroppedPins {
			get {
				return this._totalDroppedPins;
			}
			set {
				_totalDroppedPins = value;
			}
		}

		public int AffectedPinsCount {
			get {
				return this._affectedPinsCount;
			}
			set {
				_affectedPinsCount = value;
			}
		}
	
		public int BoostScore {
			get {
				return this._boostScore;
			}
			set {
				_boostScore = value;
			}
		}
	
		public int VelocityMultiplier {
			get {
				return this._velocityMultiplier;
			}
			set {
				_velocityMultiplier = value;
			}
		}
	
		public int TotalBounces {
			get {
				return this._totalBounces;
			}
			set {
				_totalBounces = value;
			}
		}
		
		public float LastPinVelocity {
			get {
				return _lastPinVelocity;
			}
			set {
				_lastPinVelocity = value;
			}
		}
		
		public float MaxVelocity {
			get {
				return _maxVelocity;
			}
			set {
				_maxVelocity = value;
			}
		}
		
		public bool HasStrikeBonus {
			get {
				return this._hasStrikeBonus;
			}
			set {
				this._hasStrikeBonus = value;
			}
		}
	#endregion
	
		/// <summary>
		/// Writes all eight properties in one bracketed line, for example [PlayerShotStats:
		/// TotalDroppedPins=10, AffectedPinsCount=4, ...], using the current culture's number
		/// formatting.
		/// </summary>
		public override string ToString() {
			return String.Format ("[PlayerShotStats: TotalDroppedPins={0}, AffectedPinsCount={1}, BoostScore={2}, VelocityMultiplier={3}, TotalBounces={4}, LastPinVelocity={5}, MaxVelocity={6}, HasStrikeBonus={7}]", TotalDroppedPins, AffectedPinsCount, BoostScore, VelocityMultiplier, TotalBounces, LastPinVelocity, MaxVelocity, HasStrikeBonus);
		}
}

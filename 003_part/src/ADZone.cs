/*
 * Resolves clashes between fighters' body-part trigger zones in a Unity scene. Each zone gets its
 * owning character from InitADZone and a power from SetPower, and is switched on by SetADCheckFlag
 * and off by ClearADCheckFlag. When it overlaps a zone of the other player, the trigger callbacks
 * call ADJudge. ADJudge compares the two powers and, through calls on both characters, applies
 * damage, hurt, dodge or defense reactions and power gains. The hit-effect prefabs are static, so
 * every zone shares them once the first ShowHitVFX has loaded them.
 */
using System;
using UnityEngine;

[Serializable]
	public class ADZone : MonoBehaviour
	{
		/// <summary>
		/// Strength this zone currently carries; zero means no attack, and ADJudge turns the
		/// difference between two zones' powers into damage.
		/// </summary>
		protected int power;
		/// <summary>
		/// Owner set by InitADZone; both trigger callbacks read it and the other zone's owner
		/// unconditionally, so both zones must be initialized before they can overlap.
		/// </summary>
		protected Character character;

		public virtual void SetPower( int p )
		{
			power = p;
		}

		public virtual void OnTriggerEnter(Collider other)
		{
			// Only this zone's flag is checked, and OnTriggerStay repeats the same judgement on
			// every physics step the overlap lasts.
			if ( needADJudge == false )	return;

			ADZone otherZone = other.gameObject.GetComponent(typeof(ADZone)) as ADZone;
			// The Unity null test skips colliders without an ADZone, and zones of the same player
			// never judge each other.
			if ( otherZone && character.GetPlayerID() != otherZone.character.GetPlayerID() )
				this.ADJudge(otherZone);
		}

		public virtual void OnTriggerStay(Collider other)
		{
			if ( needADJudge == false )	return;

			ADZone otherZone = other.gameObject.GetComponent(typeof(ADZone)) as ADZone;
			if ( otherZone && character.GetPlayerID() != otherZone.character.GetPlayerID() )
				this.ADJudge(otherZone);
		}

		/// <summary>
		/// Selectors for ShowHitVFX; ADJudge picks 3 or 4 from the attacker's power-up or SSK
		/// state, and ShowDefenseVFX uses 2.
		/// </summary>
		public static int HITVFX_TYPE1 = 0;
		public static int HITVFX_TYPE2 = 1;
		public static int HITVFX_TYPE3 = 2;
		public static int HITVFX_TYPE4 = 3;
		
		public ADZoneName curZoneName;
		
		// attack dodge zone flag
		protected bool needADJudge;

		/// <summary>
		/// Shared by all zones and filled together the first time ShowHitVFX finds the first slot
		/// empty.
		/// </summary>
		protected static GameObject hurtVFXPrefab1;
		protected static GameObject hurtVFXPrefab2;
		protected static GameObject hurtVFXPrefab3;
		protected static GameObject hurtVFXPrefab4;

		/// <summary>
		/// One bit per zone, indexed by the ADZoneName value, so GetADFlag can OR zones into a
		/// mask.
		/// </summary>
		public static int[] ADZoneFlag = { 0x0001,
								  0x0002,
								  0x0004,
								  0x0008,
								  0x0010,
								  0x0020,
								  0x0040,
								  0x0080,
								  0x0100,
								  0x0200,
								  0x0400,
								  0x0800,
								  0x1000,
								  0x2000};

		/// <summary>
		/// Settles one overlap in one of three ways: a trade when both zones have power, a weighted
		/// hit when one outweighs the other, or an attack on a powerless zone that the defender may
		/// dodge or block.
		/// </summary>
		public virtual void ADJudge( ADZone otherzone )
		{
			Character attacker = null;
			Character defender = null;
			float damage = 0;

			if ( power == 0 && otherzone.power == 0 )	return;

			if ( power > 0 && otherzone.power > 0 )
			{
				// A trade, e.g. 25 against 25: both characters take 25, both attack zones are
				// cleared and both gain power.
				if ( power == otherzone.power )
				{
					if ( character.InPowerUpState() )
						ShowHitVFX( HITVFX_TYPE3, otherzone.transform.position );
					else if ( character.IsUseSSK() )
						ShowHitVFX( HITVFX_TYPE4, otherzone.transform.position );
					else
						ShowHitVFX( HITVFX_TYPE1, otherzone.transform.position );

					damage = power;
					character.UpdateCharacterHP( (int)damage, true );
					otherzone.character.UpdateCharacterHP( (int)damage, true );
					character.HitEachOther();
					otherzone.character.HitEachOther();
					character.ClearAttackZone();
					otherzone.character.ClearAttackZone();
					character.UpdatePower( GainPowerType.AttackIsSucceed );
					otherzone.character.UpdatePower( GainPowerType.AttackIsSucceed );
					if ( Profile.Instance().GetRumbleSetting() && !Application.isEditor )
						iPhoneUtils.Vibrate();
				}
				else
				{
					// Equal powers were handled above, so exactly one branch assigns attacker and
					// defender here.
					if ( power > otherzone.power )
					{
						attacker = character;
						defender = otherzone.character;
					}
					else if ( power < otherzone.power )
					{
						defender = character;
						attacker = otherzone.character;
					}

					if ( attacker.InPowerUpState() )
						ShowHitVFX( HITVFX_TYPE3, defender.transform.position );
					else if ( attacker.IsUseSSK() )
						ShowHitVFX( HITVFX_TYPE4, defender.transform.position );
					else
						ShowHitVFX( HITVFX_TYPE1, defender.transform.position );

					// With 30 against 10 the defender takes 20. The device vibrates only when
					// player one is hurt and the game is not running in the editor.
					damage = Mathf.Abs( power - otherzone.power );
					defender.DoHurt();
					defender.UpdateCharacterHP( (int)damage, true );
					attacker.UpdateFinalKickFlag();
					attacker.ClearAttackZone();
					attacker.UpdatePower( GainPowerType.AttackIsSucceed );
					if ( Profile.Instance().GetRumbleSetting() && defender.GetPlayerID() == PlayerID.PID_P1 && !Application.isEditor )
						iPhoneUtils.Vibrate();
				}
			}
			else
			{
				// Here one side has no power. When this zone's power is not positive, the other
				// zone is the attacker.
				if ( power > 0 )
				{
					attacker = character;
					defender = otherzone.character;
				}
				else
				{
					defender = character;
					attacker = otherzone.character;
				}

				attacker.UpdateFinalKickFlag();

				if ( defender.IsReadyForDodging() )
				{
					// A dodge costs a fifth of the power gap, e.g. 40 against 0 gives 8. The chip
					// is applied only if it is below the defender's current HP, so it can never
					// knock them out.
					bool avoided = defender.DoAvoid();
					// Runs whether or not DoAvoid succeeded, and it credits this zone's own
					// character, whichever side it is on.
					character.UpdatePower( GainPowerType.AttackIsDodged );
					if ( avoided )
					{
						damage = Mathf.Abs( power - otherzone.power ) * 0.2f;
						Debug.Log( "get special damage " + damage );
						if ( damage < defender.GetHP() )
							defender.UpdateCharacterHP( (int)damage, false );
						ShowDefenseVFX( transform.position );
						defender.PlayDefenseSound();
					}
					attacker.ClearAttackZone();
				}
				else if ( defender.GetState() == CharacterState.CS_Defense )
				{
					// A block uses the same one-fifth chip rule as a dodge, and the effect appears
					// at this zone's position.
					ShowDefenseVFX( transform.position );
					damage = Mathf.Abs( power - otherzone.power ) * 0.2f;
					if ( damage < defender.GetHP() )
						defender.UpdateCharacterHP( (int)damage, false );
					defender.DefenseSuccess();
					attacker.UpdatePower( GainPowerType.AttackIsDefensed );
					attacker.ClearAttackZone();
				}
				else
				{
					if ( character.InPowerUpState() )
						ShowHitVFX( HITVFX_TYPE3, otherzone.transform.position );
					else if ( character.IsUseSSK() )
						ShowHitVFX( HITVFX_TYPE4, otherzone.transform.position );
					else
						ShowHitVFX( HITVFX_TYPE1, otherzone.transform.position );

					// Neither dodging nor defending, so the defender takes the full power gap.
					damage = Mathf.Abs( power - otherzone.power );
					defender.UpdateCharacterHP( (int)damage, true );
					defender.DoHurt();
					attacker.UpdatePower( GainPowerType.AttackIsSucceed );
					attacker.ClearAttackZone();
					if ( Profile.Instance().GetRumbleSetting() && defender.GetPlayerID() == PlayerID.PID_P1 && !Application.isEditor )
						iPhoneUtils.Vibrate();
				}
			}
		}
		
		public virtual void OnDrawGizmos()
		{
			// Editor icons are drawn only for zones that currently carry power.
			if ( power <= 0 )	return;
			switch ( curZoneName )
			{
			case ADZoneName.ADZ_Head:
				Gizmos.DrawIcon(transform.position,"gizmo_head.psd");
				break;
			case ADZoneName.ADZ_Body:
				Gizmos.DrawIcon(transform.position,"gizmo_body.psd");
				break;
			case ADZoneName.ADZ_LUpperArm:
				Gizmos.DrawIcon(transform.position,"gizmo_l-ua.psd");
				break;
			case ADZoneName.ADZ_LForeArm:
				Gizmos.DrawIcon(transform.position,"gizmo_l-fa.psd");
				break;
			case ADZoneName.ADZ_LHand:
				Gizmos.DrawIcon(transform.position,"gizmo_l-h.psd");
				break;
			case ADZoneName.ADZ_RUpperArm:
				Gizmos.DrawIcon(transform.position,"gizmo_r-ua.psd");
				break;
			case ADZoneName.ADZ_RForeArm:
				Gizmos.DrawIcon(transform.position,"gizmo_r-fa.psd");
				break;
			case ADZoneName.ADZ_RHand:
				Gizmos.DrawIcon(transform.position,"gizmo_r-h.psd");
				break;
			case ADZoneName.ADZ_LThigh:
				Gizmos.DrawIcon(transform.position,"gizmo_l-thigh.psd");
				break;
			case ADZoneName.ADZ_LCalf:
				Gizmos.DrawIcon(transform.position,"gizmo_l-calf.psd");
				break;
			case ADZoneName.ADZ_LFoot:
				Gizmos.DrawIcon(transform.position,"gizmo_l-foot.psd");
				break;
			case ADZoneName.ADZ_RThigh:
				Gizmos.DrawIcon(transform.position,"gizmo_r-thigh.psd");
				break;
			case ADZoneName.ADZ_RCalf:
				Gizmos.DrawIcon(transform.position,"gizmo_r-calf.psd");
				break;
			case ADZoneName.ADZ_RFoot:
				Gizmos.DrawIcon(transform.position,"gizmo_r-foot.psd");
				break;
			}
		}

		public virtual void InitADZone( Character ch )
		{
			character = ch;
			// Kinematic, so physics never pushes the zone around while it still reports trigger
			// overlaps.
			if ( this.rigidbody )		this.rigidbody.isKinematic = true;
		}

		public virtual void ClearADCheckFlag()
		{
			needADJudge = false;
			// Zeroing power as well as the flag means that, while judged from another zone, this
			// one counts as defenceless.
			power = 0;
		}

		public virtual void SetADCheckFlag()
		{
			needADJudge = true;

		}
		
		/// <summary>
		/// For example, zones with values 0 and 2 give 0x0001 | 0x0004 = 0x0005. ADZ_Count is
		/// skipped because it is not a real zone.
		/// </summary>
		public static int GetADFlag( params ADZoneName[] zones )
		{
			int flag = 0;
			foreach ( ADZoneName zone in zones )
				if ( zone != ADZoneName.ADZ_Count )
					flag |= ADZoneFlag[(int)zone];
			return flag;
		}

		public virtual void ShowHitVFX( int type, Vector3 pos )
		{
			if ( !hurtVFXPrefab1 )
			{
				hurtVFXPrefab1 = (Resources.Load("HurtVFX1") as GameObject);
				hurtVFXPrefab2 = (Resources.Load("HurtVFX2") as GameObject);
				hurtVFXPrefab3 = (Resources.Load("Sparks") as GameObject);
				hurtVFXPrefab4 = (Resources.Load("Sparks") as GameObject);
			}
			GameObject hitVFXObj = null;
			if ( type == HITVFX_TYPE1 || type == HITVFX_TYPE3 || type == HITVFX_TYPE4 )
				hitVFXObj = Instantiate(hurtVFXPrefab1) as GameObject;
			else if ( type == HITVFX_TYPE2 )
				hitVFXObj = Instantiate(hurtVFXPrefab2) as GameObject;
			else if ( type == HITVFX_TYPE3 )
				hitVFXObj = Instantiate(hurtVFXPrefab3) as GameObject;
			else
				hitVFXObj = Instantiate(hurtVFXPrefab4) as GameObject;

			hitVFXObj.transform.position = pos;
		}

		public virtual void ShowDefenseVFX( Vector3 pos )
		{
			// A defense effect is the hit effect with selector 2.
			ShowHitVFX( HITVFX_TYPE2, pos );
		}
}

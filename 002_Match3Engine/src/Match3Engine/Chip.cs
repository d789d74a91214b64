using System;
using Core.InputModule.Handlers;
using Match3Engine.Core;
using Match3Engine.Core.Ability;
using UnityEngine;

namespace Match3Engine
{
	/// <summary>
	/// A piece that sits in a slot: it falls to its slot's position, matches by id, and is
	/// destroyed through the IDestroyHandler on its object.
	/// </summary>
	public class Chip : AbilityRoot, IInputHandler
	{
		public enum PowerupType
		{
			None,
			Bomb,
			SwapRocket,
			Rainbow
		}

		public enum BonusType
		{
			None,
			Bonus
		}

		#region Fields

		public int id;
		/// <summary>
		/// "Berry" is a plain coloured chip.
		/// </summary>
		public string chipType = "Berry";
		public PowerupType powerup = PowerupType.None;
		public BonusType bonus = BonusType.None;
		public int ChipLevel;
		public bool friable;

		[HideInInspector] public int movementID;
		[HideInInspector] public bool matching;
		[HideInInspector] public bool destroing;
		[HideInInspector] public bool collapseToPowerup;
		[HideInInspector] public bool move;
		[HideInInspector] public bool swapping;
		[HideInInspector] public bool animating;
		protected bool swappingAnim;

		/// <summary>
		/// A plain delegate rather than an event, so subclasses can raise it.
		/// </summary>
		public Action<bool> OnSwapProcess;

		public bool explosionStressEnable = true;
		public Vector3 defScale = Vector3.one;

		public IDestroyHandler itemToDestroy;
		[HideInInspector] public Shell shell;
		public Transform shellRoot;

		[HideInInspector] public SlotForChip parentSlot;
		[HideInInspector] public SlotForChip prevSlot;

		public GameObject artRoot;
		public ArtRootComponent artRootComponent;
		public Animation animController;
		public Animation childAnimController;
		public ChipAnimations animations;

		/// <summary>
		/// Fall speed in units per second, growing by acceleration while the chip falls.
		/// </summary>
		public float fallSpeed = 4f;
		public float acceleration = 30f;

		private float _velocity;
		private bool _gravityCounted;
		private int _layer = 20;

		#endregion

		#region Props

		public bool IsDestroing
		{
			get { return destroing; }
		}

		public virtual bool SwappingAnim
		{
			get { return swappingAnim; }
			set
			{
				swappingAnim = value;
				if (OnSwapProcess != null)
					OnSwapProcess(value);
			}
		}

		public override int X
		{
			get { return parentSlot ? parentSlot.slot.x : -1; }
		}

		public override int Y
		{
			get { return parentSlot ? parentSlot.slot.y : -1; }
		}

		#endregion

		#region Engine

		protected virtual void Awake()
		{
			if (!artRootComponent)
				artRootComponent = GetComponentInChildren<ArtRootComponent>();
			if (!animController)
				animController = GetComponent<Animation>();
			if (itemToDestroy == null)
				itemToDestroy = GetComponent<IDestroyHandler>();
			if (FieldAssistant.main)
				FieldAssistant.main.allChips.Add(this);
		}

		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
			if (!parentSlot || swapping || destroing || collapseToPowerup)
			{
				StopMove();
				return;
			}

			Vector3 target = parentSlot.transform.position;
			if (transform.position == target)
			{
				StopMove();
				return;
			}

			if (!move)
			{
				move = true;
				_velocity = fallSpeed;
				if (!_gravityCounted && SessionAssistant.HasInstance)
				{
					_gravityCounted = true;
					SessionAssistant.Instance.gravity++;
				}
			}

			_velocity += acceleration * Time.deltaTime;
			transform.position = Vector3.MoveTowards(transform.position, target, _velocity * Time.deltaTime);
			if (transform.position == target)
			{
				StopMove();
				if (animations)
					animations.PlayLandingAnimation(animController);
			}
		}

		protected virtual void OnDestroy()
		{
			StopMove();
			if (FieldAssistant.main)
				FieldAssistant.main.allChips.Remove(this);
			if (parentSlot && parentSlot.chip == this)
			{
				// A slot no longer on the board (the field is being replaced) is only emptied, so
				// the new field's arrays are not touched.
				if (FieldAssistant.main && FieldAssistant.main.allSlots.Contains(parentSlot.slot))
					ParentRemove();
				else
					parentSlot.chip = null;
			}
		}

		#endregion

		#region Methods

		private void StopMove()
		{
			move = false;
			_velocity = 0f;
			if (_gravityCounted)
			{
				_gravityCounted = false;
				if (SessionAssistant.HasInstance)
					SessionAssistant.Instance.gravity--;
			}
		}

		/// <summary>
		/// Plain chips of a colour match; locked, moving or dying chips do not.
		/// </summary>
		public bool IsMatcheble()
		{
			if (LockMatch || destroing || matching || move || swapping || id < 0)
				return false;
			if (powerup != PowerupType.None)
				return false;
			return parentSlot && parentSlot.slot && !parentSlot.slot.LockMatch;
		}

		public virtual void DestroyChip(bool destroyOption = false, bool notify = true)
		{
			if (destroing)
				return;
			if (itemToDestroy == null)
				itemToDestroy = GetComponent<IDestroyHandler>();
			if (itemToDestroy == null)
			{
				if (LockDestroy)
					return;
				destroing = true;
				ParentRemove();
				Destroy(gameObject);
				return;
			}
			destroing = true;
			itemToDestroy.DestroyChipFunction(destroyOption, notify);
		}

		/// <summary>
		/// Takes the chip off its slot; the slot keeps nothing and the chip remembers it in
		/// prevSlot.
		/// </summary>
		public void ParentRemove()
		{
			if (parentSlot)
			{
				if (parentSlot.chip == this)
					parentSlot.slot.SetChip(null);
				parentSlot = null;
			}
		}

		/// <summary>
		/// Removes the chip from the board without any effect or reward.
		/// </summary>
		public void HideChip()
		{
			ParentRemove();
			destroing = true;
			gameObject.SetActive(false);
			Destroy(gameObject);
		}

		/// <summary>
		/// Fires a powerup by hand; true when it started.
		/// </summary>
		public bool ActivatePowerup()
		{
			if (destroing || powerup == PowerupType.None)
				return false;
			DestroyChip();
			return destroing;
		}

		public void ActivateSwapRocket(Side side, bool force)
		{
			var rocket = this as SwapRocket;
			if (rocket)
				rocket.Activate(side, force);
		}

		/// <summary>
		/// Plays the hint on this chip; returns nothing the hint routine waits for.
		/// </summary>
		public void Flashing(int eventCount)
		{
			if (animations)
				animations.PlayHintAnimation(animController);
		}

		/// <summary>
		/// A push from an explosion; returns how long the chip takes before it should explode.
		/// </summary>
		public float PlayImpulse(Vector3 impulse, float power, float time)
		{
			return time;
		}

		public void SetShell(Shell newShell)
		{
			shell = newShell;
			newShell.SetChip(this);
		}

		#endregion

		#region AbilityRoot

		public override AbilityRoot GetRoot()
		{
			return this;
		}

		public override void SetRoot(AbilityRoot root)
		{
		}

		protected override int GetInstanceLayer()
		{
			return artRootComponent ? artRootComponent.GetOrderLayer() : _layer;
		}

		protected override void SetInstanceLayer(int layer)
		{
			_layer = layer;
			if (artRootComponent)
				artRootComponent.SetOrderLayer(layer);
		}

		protected override bool DoMatch()
		{
			if (LockDestroy)
				return false;
			DestroyChip(true);
			return true;
		}

		protected override bool DoExplode()
		{
			if (LockDestroy)
				return false;
			DestroyChip();
			return true;
		}

		protected override bool DoExplode(IAbility exploder)
		{
			return DoExplode();
		}

		protected override bool DoMatchNear(int nearId)
		{
			return false;
		}

		protected override void DoFocused()
		{
		}

		protected override void DoUnocused()
		{
		}

		protected override bool DoPressDown(IHandlerVisitor visitor)
		{
			return true;
		}

		protected override bool DoPressUp(IHandlerVisitor visitor)
		{
			return true;
		}

		/// <summary>
		/// Kinds without their own override are dispatched here, so the visitor gets the most
		/// specific overload.
		/// </summary>
		protected override bool DoClick(IHandlerVisitor visitor)
		{
			var acorn = this as Acorn;
			var cap = GetComponent<Cap>();
			if (acorn)
				visitor.OnClick(acorn);
			else if (cap)
				visitor.OnClick(cap);
			else
				visitor.OnClick(this);
			return true;
		}

		protected override bool DoSwap(IHandlerVisitor visitor, Side swapSide)
		{
			var juice = this as Juice;
			var lawnmower = this as Lawnmower;
			var cap = GetComponent<Cap>();
			if (juice)
				visitor.OnSwap(juice, swapSide);
			else if (lawnmower)
				visitor.OnSwap(lawnmower, swapSide);
			else if (cap)
				visitor.OnSwap(cap, swapSide);
			else
				visitor.OnSwap(this, swapSide);
			return true;
		}

		protected override bool DoMove(IHandlerVisitor visitor, Vector3 position)
		{
			return true;
		}

		#endregion

		#region IInputHandler

		public void OnPointerDown(IHandlerVisitor visitor)
		{
			OnPressDown(visitor);
		}

		public void OnPointerUp(IHandlerVisitor visitor)
		{
			OnPressUp(visitor);
		}

		public void OnPointerClick(IHandlerVisitor visitor)
		{
			OnClick(visitor);
		}

		public void OnPointerSwap(IHandlerVisitor visitor, Side swapSide)
		{
			OnSwap(visitor, swapSide);
		}

		public void OnPointerMove(IHandlerVisitor visitor, Vector3 position)
		{
			OnMove(visitor, position);
		}

		#endregion
	}
}

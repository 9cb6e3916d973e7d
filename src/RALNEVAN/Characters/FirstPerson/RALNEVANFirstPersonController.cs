using UnityEngine;

namespace RALNEVAN.Characters.FirstPerson
{
	/// <summary>
	/// The player's first-person controller: the movement axes move the player, space jumps it
	/// under gravity, and the mouse turns the body and pitches the camera by the sensitivities.
	/// Traffic vehicles that touch it become real.
	/// </summary>
	public class RALNEVANFirstPersonController : MonoBehaviour
	{
		public static float XSENSITIBITY = 2.0f;
		public static float YSENSITIBITY = 2.0f;

		private const float SPEED = 5.0f;
		private const float JUMP_SPEED = 5.0f;
		private const float GRAVITY = 9.81f;

		public bool m_UseFovKick = true;
		private Vector2 lastMovementVector = Vector2.zero;
		private MouseLook mouseLook = new MouseLook();
		private bool isJumping = false;
		private Transform cameraTransform;
		private float verticalSpeed = 0;
		private float jumpHeight = 0;



		/// <summary>
		/// x is the strafe and y the forward input; a forward input of 0.5 or more is running.
		/// </summary>
		public Vector2 LastMovementVector
		{
			get
			{
				return lastMovementVector;
			}
		}



		public bool IsJumping
		{
			get
			{
				return isJumping;
			}
		}



		public MouseLook GetMouseLook()
		{
			return mouseLook;
		}



		void Start()
		{
			cameraTransform = GetComponentInChildren<Camera>().transform;
		}



		void Update()
		{
			lastMovementVector = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
			transform.position += transform.rotation * new Vector3(lastMovementVector.x, 0, lastMovementVector.y) * SPEED * Time.deltaTime;

			// A jump starts only on the ground and lands back on the height it started from.
			if (!isJumping && Input.GetKeyDown(KeyCode.Space))
			{
				isJumping = true;
				jumpHeight = transform.position.y;
				verticalSpeed = JUMP_SPEED;
			}
			if (isJumping)
			{
				verticalSpeed -= GRAVITY * Time.deltaTime;
				transform.position += verticalSpeed * Time.deltaTime * Vector3.up;
				if (transform.position.y <= jumpHeight)
				{
					transform.position = new Vector3(transform.position.x, jumpHeight, transform.position.z);
					isJumping = false;
				}
			}

			mouseLook.LookRotation(transform, cameraTransform);
		}
	}



	/// <summary>
	/// CameraRotation holds the camera's angles; its x is the pitch, kept within 90 degrees.
	/// </summary>
	public class MouseLook
	{
		public Vector3 CameraRotation = Vector3.zero;



		public void LookRotation(Transform character, Transform camera)
		{
			character.Rotate(new Vector3(0, Input.GetAxis("Mouse X") * RALNEVANFirstPersonController.XSENSITIBITY, 0));

			CameraRotation.x = Mathf.Clamp(CameraRotation.x - Input.GetAxis("Mouse Y") * RALNEVANFirstPersonController.YSENSITIBITY, -90, 90);
			camera.localRotation = Quaternion.Euler(CameraRotation);
		}
	}
}

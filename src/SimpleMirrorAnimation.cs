/*
 * Mirrors a rigged character's pose every frame. Start finds each bone by exact name under this
 * object. LateUpdate reads the bones' local rotations after animation and writes them back
 * reflected: bones on the body's center line are reflected in place, while left and right bones
 * trade poses. Update first keeps the per-bone XY flags in step with the mirrorXY switch, so
 * LateUpdate sees this frame's flags. LateUpdate stores every found bone's rotation, with its
 * Euler offset applied, in the internal Quaternion fields before it changes any bone, and the
 * write pass reads only those stored values. Nothing is written unless mirrorYZ or mirrorXY is on.
 */
using UnityEngine;

public class SimpleMirrorAnimation : MonoBehaviour
{
    /// <summary>
    /// Used only in LateUpdate, where it lets the write pass run together with mirrorXY; it does
    /// not choose which reflection is used. With this on and mirrorXY off, Update clears every
    /// per-bone XY flag each frame, so every bone gets the y-and-z negation.
    /// </summary>
    public bool mirrorYZ = false;
    /// <summary>
    /// Master switch read by both Update and LateUpdate. When it turns on, Update sets every
    /// per-bone XY flag true once. While it is off, Update clears them all every frame, so per-bone
    /// flags can only differ from it while it stays on.
    /// </summary>
    public bool mirrorXY = false;

    /// <summary>
    /// Latch that stops Update from forcing the per-bone flags back to true on every frame while
    /// mirrorXY stays on. A flag changed after that first frame therefore keeps its value. Only the
    /// mirrorXY-off branch of Update resets it.
    /// </summary>
    internal bool alreadySet = false;

    /// <summary>
    /// Exact, case-sensitive name searched for under this object in Start. The same group of name,
    /// Transform, three offsets, XY flag and stored rotation repeats for every bone below.
    /// </summary>
    public string head_name = "Puppet_Head";
    /// <summary>
    /// Start overwrites this with the name lookup, so a Transform assigned in the Inspector is
    /// replaced. It becomes null when no object carries head_name, and every later use checks for
    /// null before touching it.
    /// </summary>
    public Transform head = null;
    /// <summary>
    /// Offset angles in degrees, passed to Quaternion.Euler and multiplied onto the right of the
    /// captured local rotation, so they turn around the bone's own axes. With the default of 1 on
    /// each axis, every captured rotation is turned by one degree around each axis unless the
    /// offsets are set to 0.
    /// </summary>
    public float headXOffset = 1f;
    public float headYOffset = 1f;
    public float headZOffset = 1f;
    /// <summary>
    /// Chooses the reflection LateUpdate uses for this bone: false negates y and z, true negates x
    /// and y. Update overwrites it on every frame mirrorXY is off, and once when mirrorXY comes on.
    /// </summary>
    public bool mirrorHeadXY;
    /// <summary>
    /// Written in the capture pass of LateUpdate and read in the write pass. For a center bone like
    /// this one it feeds the same bone; for a left or right bone it feeds the partner on the other
    /// side.
    /// </summary>
    internal Quaternion headRotation;

    public string neck_name = "Puppet_Neck";
    /// <summary>
    /// As with head, a null value after Start means the name was not found, and LateUpdate then
    /// skips both the capture and the write for this bone.
    /// </summary>
    public Transform neck = null;
    public float neckXOffset = 1f;
    public float neckYOffset = 1f;
    public float neckZOffset = 1f;
    public bool mirrorNeckXY;
    internal Quaternion neckRotation;

    public string spine2_name = "Puppet_Spine2";
    public Transform spine2 = null;
    public float spine2XOffset = 1f;
    public float spine2YOffset = 1f;
    public float spine2ZOffset = 1f;
    public bool mirrorSpine2XY;
    internal Quaternion spine2Rotation;

    public string spine1_name = "Puppet_Spine1";
    public Transform spine1 = null;
    public float spine1XOffset = 1f;
    public float spine1YOffset = 1f;
    public float spine1ZOffset = 1f;
    public bool mirrorSpine1XY;
    internal Quaternion spine1Rotation;

    /// <summary>
    /// spine0 is found by spine0_name and spine by spine_name, and the field names and the strings
    /// they search for number the bones differently. Go by the _name field when matching a field to
    /// an object in the hierarchy.
    /// </summary>
    public string spine0_name = "Puppet_Spine";
    public Transform spine0 = null;
    public float spine0XOffset = 1f;
    public float spine0YOffset = 1f;
    public float spine0ZOffset = 1f;
    public bool mirrorSpine0XY;
    internal Quaternion spine0Rotation;

    public string spine_name = "Puppet_Pelvis";
    public Transform spine = null;
    public float spineXOffset = 1f;
    public float spineYOffset = 1f;
    public float spineZOffset = 1f;
    public bool mirrorSpineXY;
    internal Quaternion spineRotation;

    /// <summary>
    /// GetComponentsInChildren puts this object's own Transform first in its list. If this
    /// GameObject itself carries hips_name, hips therefore resolves to the root, and the root's
    /// local rotation is reflected like any other center bone.
    /// </summary>
    public string hips_name = "Puppet";
    public Transform hips = null;
    public float hipsXOffset = 1f;
    public float hipsYOffset = 1f;
    public float hipsZOffset = 1f;
    public bool mirrorHipsXY;
    internal Quaternion hipsRotation;

    /// <summary>
    /// Left-side bones are never reflected onto themselves. In LateUpdate each left bone's stored
    /// rotation goes to its right partner, and the right partner's stored rotation comes back to
    /// it.
    /// </summary>
    public string leftShoulder_name = "Puppet_L_Clavicle";
    public Transform leftShoulder = null;
    public float leftShoulderXOffset = 1f;
    public float leftShoulderYOffset = 1f;
    public float leftShoulderZOffset = 1f;
    public bool mirrorLeftShoulderXY;
    internal Quaternion leftShoulderRotation;

    public string leftArm_name = "Puppet_L_UpArm";
    public Transform leftArm = null;
    public float leftArmXOffset = 1f;
    public float leftArmYOffset = 1f;
    public float leftArmZOffset = 1f;
    public bool mirrorLeftArmXY;
    internal Quaternion leftArmRotation;

    public string leftForeArm_name = "Puppet_L_Forearm";
    public Transform leftForeArm = null;
    public float leftForeArmXOffset = 1f;
    public float leftForeArmYOffset = 1f;
    public float leftForeArmZOffset = 1f;
    public bool mirrorLeftForearmXY;
    internal Quaternion leftForeArmRotation;

    public string leftHand_name = "Puppet_L_Hand";
    public Transform leftHand = null;
    public float leftHandXOffset = 1f;
    public float leftHandYOffset = 1f;
    public float leftHandZOffset = 1f;
    public bool mirrorLeftHandXY;
    internal Quaternion leftHandRotation;

    /// <summary>
    /// The thumb has three bone levels per hand, while the other fingers declare two. Each level is
    /// paired by number with the same level on the other hand.
    /// </summary>
    public string leftThumbFinger1_name = "Puppet_L_Finger0_1";
    public Transform leftThumbFinger1 = null;
    public float leftThumbFinger1XOffset = 1f;
    public float leftThumbFinger1YOffset = 1f;
    public float leftThumbFinger1ZOffset = 1f;
    public bool mirrorLeftThumbFinger1XY;
    internal Quaternion leftThumbFinger1Rotation;

    public string leftThumbFinger2_name = "Puppet_L_Finger0_2";
    public Transform leftThumbFinger2 = null;
    public float leftThumbFinger2XOffset = 1f;
    public float leftThumbFinger2YOffset = 1f;
    public float leftThumbFinger2ZOffset = 1f;
    public bool mirrorLeftThumbFinger2XY;
    internal Quaternion leftThumbFinger2Rotation;

    /// <summary>
    /// Right-hand finger fields sit between left-hand ones. Declaration order has no effect,
    /// because every bone is looked up and paired through its own field.
    /// </summary>
    public string rightThumbFinger1_name = "Puppet_R_Finger0_1";
    public Transform rightThumbFinger1 = null;
    public float rightThumbFinger1XOffset = 1f;
    public float rightThumbFinger1YOffset = 1f;
    public float rightThumbFinger1ZOffset = 1f;
    public bool mirrorRightThumbFinger1XY;
    internal Quaternion rightThumbFinger1Rotation;

    public string rightThumbFinger2_name = "Puppet_R_Finger0_2";
    public Transform rightThumbFinger2 = null;
    public float rightThumbFinger2XOffset = 1f;
    public float rightThumbFinger2YOffset = 1f;
    public float rightThumbFinger2ZOffset = 1f;
    public bool mirrorRightThumbFinger2XY;
    internal Quaternion rightThumbFinger2Rotation;

    public string leftThumbFinger3_name = "Puppet_L_Finger0_3";
    public Transform leftThumbFinger3 = null;
    public float leftThumbFinger3XOffset = 1f;
    public float leftThumbFinger3YOffset = 1f;
    public float leftThumbFinger3ZOffset = 1f;
    public bool mirrorLeftThumbFinger3XY;
    internal Quaternion leftThumbFinger3Rotation;

    public string rightThumbFinger3_name = "Puppet_R_Finger0_3";
    public Transform rightThumbFinger3 = null;
    public float rightThumbFinger3XOffset = 1f;
    public float rightThumbFinger3YOffset = 1f;
    public float rightThumbFinger3ZOffset = 1f;
    public bool mirrorRightThumbFinger3XY;
    internal Quaternion rightThumbFinger3Rotation;

    public string leftIndexFinger1_name = "Puppet_L_Finger1_1";
    public Transform leftIndexFinger1 = null;
    public float leftIndexFinger1XOffset = 1f;
    public float leftIndexFinger1YOffset = 1f;
    public float leftIndexFinger1ZOffset = 1f;
    public bool mirrorLeftIndexFinger1XY;
    internal Quaternion leftIndexFinger1Rotation;

    public string leftIndexFinger2_name = "Puppet_L_Finger1_2";
    public Transform leftIndexFinger2 = null;
    public float leftIndexFinger2XOffset = 1f;
    public float leftIndexFinger2YOffset = 1f;
    public float leftIndexFinger2ZOffset = 1f;
    public bool mirrorLeftIndexFinger2XY;
    internal Quaternion leftIndexFinger2Rotation;

    public string rightIndexFinger1_name = "Puppet_R_Finger1_1";
    public Transform rightIndexFinger1 = null;
    public float rightIndexFinger1XOffset = 1f;
    public float rightIndexFinger1YOffset = 1f;
    public float rightIndexFinger1ZOffset = 1f;
    public bool mirrorRightIndexFinger1XY;
    internal Quaternion rightIndexFinger1Rotation;
    public string rightIndexFinger2_name = "Puppet_R_Finger1_2";
    public Transform rightIndexFinger2 = null;
    public float rightIndexFinger2XOffset = 1f;
    public float rightIndexFinger2YOffset = 1f;
    public float rightIndexFinger2ZOffset = 1f;
    public bool mirrorRightIndexFinger2XY;
    internal Quaternion rightIndexFinger2Rotation;

    public string leftMiddleFinger1_name = "Puppet_L_Finger2_1";
    public Transform leftMiddleFinger1 = null;
    public float leftMiddleFinger1XOffset = 1f;
    public float leftMiddleFinger1YOffset = 1f;
    public float leftMiddleFinger1ZOffset = 1f;
    public bool mirrorLeftMiddleFinger1XY;
    internal Quaternion leftMiddleFinger1Rotation;

    public string leftMiddleFinger2_name = "Puppet_L_Finger2_2";
    public Transform leftMiddleFinger2 = null;
    public float leftMiddleFinger2XOffset = 1f;
    public float leftMiddleFinger2YOffset = 1f;
    public float leftMiddleFinger2ZOffset = 1f;
    public bool mirrorLeftMiddleFinger2XY;
    internal Quaternion leftMiddleFinger2Rotation;

    public string rightMiddleFinger1_name = "Puppet_R_Finger2_1";
    public Transform rightMiddleFinger1 = null;
    public float rightMiddleFinger1XOffset = 1f;
    public float rightMiddleFinger1YOffset = 1f;
    public float rightMiddleFinger1ZOffset = 1f;
    public bool mirrorRightMiddleFinger1XY;
    internal Quaternion rightMiddleFinger1Rotation;
    public string rightMiddleFinger2_name = "Puppet_R_Finger2_2";
    public Transform rightMiddleFinger2 = null;
    public float rightMiddleFinger2XOffset = 1f;
    public float rightMiddleFinger2YOffset = 1f;
    public float rightMiddleFinger2ZOffset = 1f;
    public bool mirrorRightMiddleFinger2XY;
    internal Quaternion rightMiddleFinger2Rotation;

    public string leftRingFinger1_name = "Puppet_L_Finger3_1";
    public Transform leftRingFinger1 = null;
    public float leftRingFinger1XOffset = 1f;
    public float leftRingFinger1YOffset = 1f;
    public float leftRingFinger1ZOffset = 1f;
    public bool mirrorLeftRingFinger1XY;
    internal Quaternion leftRingFinger1Rotation;

    public string leftRingFinger2_name = "Puppet_L_Finger3_2";
    public Transform leftRingFinger2 = null;
    public float leftRingFinger2XOffset = 1f;
    public float leftRingFinger2YOffset = 1f;
    public float leftRingFinger2ZOffset = 1f;
    public bool mirrorLeftRingFinger2XY;
    internal Quaternion leftRingFinger2Rotation;

    public string rightRingFinger1_name = "Puppet_R_Finger3_1";
    public Transform rightRingFinger1 = null;
    public float rightRingFinger1XOffset = 1f;
    public float rightRingFinger1YOffset = 1f;
    public float rightRingFinger1ZOffset = 1f;
    public bool mirrorRightRingFinger1XY;
    internal Quaternion rightRingFinger1Rotation;
    public string rightRingFinger2_name = "Puppet_R_Finger3_2";
    public Transform rightRingFinger2 = null;
    public float rightRingFinger2XOffset = 1f;
    public float rightRingFinger2YOffset = 1f;
    public float rightRingFinger2ZOffset = 1f;
    public bool mirrorRightRingFinger2XY;
    internal Quaternion rightRingFinger2Rotation;

    public string leftPinkyFinger1_name = "Puppet_L_Finger4_1";
    public Transform leftPinkyFinger1 = null;
    public float leftPinkyFinger1XOffset = 1f;
    public float leftPinkyFinger1YOffset = 1f;
    public float leftPinkyFinger1ZOffset = 1f;
    public bool mirrorLeftPinkyFinger1XY;
    internal Quaternion leftPinkyFinger1Rotation;

    public string leftPinkyFinger2_name = "Puppet_L_Finger4_2";
    public Transform leftPinkyFinger2 = null;
    public float leftPinkyFinger2XOffset = 1f;
    public float leftPinkyFinger2YOffset = 1f;
    public float leftPinkyFinger2ZOffset = 1f;
    public bool mirrorLeftPinkyFinger2XY;
    internal Quaternion leftPinkyFinger2Rotation;

    public string rightPinkyFinger1_name = "Puppet_R_Finger4_1";
    public Transform rightPinkyFinger1 = null;
    public float rightPinkyFinger1XOffset = 1f;
    public float rightPinkyFinger1YOffset = 1f;
    public float rightPinkyFinger1ZOffset = 1f;
    public bool mirrorRightPinkyFinger1XY;
    internal Quaternion rightPinkyFinger1Rotation;
    public string rightPinkyFinger2_name = "Puppet_R_Finger4_2";
    public Transform rightPinkyFinger2 = null;
    public float rightPinkyFinger2XOffset = 1f;
    public float rightPinkyFinger2YOffset = 1f;
    public float rightPinkyFinger2ZOffset = 1f;
    public bool mirrorRightPinkyFinger2XY;
    internal Quaternion rightPinkyFinger2Rotation;

    /// <summary>
    /// Leg bones go through the same left-right exchange as the arms. Each leg chain is paired bone
    /// by bone, from thigh to toe end.
    /// </summary>
    public string leftThigh_name = "Puppet_L_Thigh";
    public Transform leftThigh = null;
    public float leftThighXOffset = 1f;
    public float leftThighYOffset = 1f;
    public float leftThighZOffset = 1f;
    public bool mirrorLeftThighXY;
    internal Quaternion leftThighRotation;

    public string leftShin_name = "Puppet_L_Calf";
    public Transform leftShin = null;
    public float leftShinXOffset = 1f;
    public float leftShinYOffset = 1f;
    public float leftShinZOffset = 1f;
    public bool mirrorLeftShinXY;
    internal Quaternion leftShinRotation;

    public string leftFoot_name = "Puppet_L_Foot";
    public Transform leftFoot = null;
    public float leftFootXOffset = 1f;
    public float leftFootYOffset = 1f;
    public float leftFootZOffset = 1f;
    public bool mirrorLeftFootXY;
    internal Quaternion leftFootRotation;

    public string leftToe_name = "Puppet_L_Toe";
    public Transform leftToe = null;
    public float leftToeXOffset = 1f;
    public float leftToeYOffset = 1f;
    public float leftToeZOffset = 1f;
    public bool mirrorLeftToeXY;
    internal Quaternion leftToeRotation;

    /// <summary>
    /// Searched by exact name like every other bone. Whatever object carries this string becomes
    /// leftToeEnd and is paired with rightToeEnd in the exchange.
    /// </summary>
    public string leftToeEnd_name = "Puppet_BN_Eye(L)";
    public Transform leftToeEnd = null;
    public float leftToeEndXOffset = 1f;
    public float leftToeEndYOffset = 1f;
    public float leftToeEndZOffset = 1f;
    public bool mirrorLeftToeEndXY;
    internal Quaternion leftToeEndRotation;

    /// <summary>
    /// Counterpart of leftShoulder: its stored rotation is what leftShoulder receives in the write
    /// pass, and it receives leftShoulder's.
    /// </summary>
    public string rightShoulder_name = "Puppet_R_Clavicle";
    public Transform rightShoulder = null;
    public float rightShoulderXOffset = 1f;
    public float rightShoulderYOffset = 1f;
    public float rightShoulderZOffset = 1f;
    public bool mirrorRightShoulderXY;
    internal Quaternion rightShoulderRotation;

    public string rightArm_name = "Puppet_R_UpArm";
    public Transform rightArm = null;
    public float rightArmXOffset = 1f;
    public float rightArmYOffset = 1f;
    public float rightArmZOffset = 1f;
    public bool mirrorRightArmXY;
    internal Quaternion rightArmRotation;

    public string rightForeArm_name = "Puppet_R_Forearm";
    public Transform rightForeArm = null;
    public float rightForeArmXOffset = 1f;
    public float rightForeArmYOffset = 1f;
    public float rightForeArmZOffset = 1f;
    public bool mirrorRightForearmXY;
    internal Quaternion rightForeArmRotation;

    public string rightHand_name = "Puppet_R_Hand";
    public Transform rightHand = null;
    public float rightHandXOffset = 1f;
    public float rightHandYOffset = 1f;
    public float rightHandZOffset = 1f;
    public bool mirrorRightHandXY;
    internal Quaternion rightHandRotation;

    public string rightThigh_name = "Puppet_R_Thigh";
    public Transform rightThigh = null;
    public float rightThighXOffset = 1f;
    public float rightThighYOffset = 1f;
    public float rightThighZOffset = 1f;
    public bool mirrorRightThighXY;
    internal Quaternion rightThighRotation;

    public string rightShin_name = "Puppet_R_Calf";
    public Transform rightShin = null;
    public float rightShinXOffset = 1f;
    public float rightShinYOffset = 1f;
    public float rightShinZOffset = 1f;
    public bool mirrorRightShinXY;
    internal Quaternion rightShinRotation;

    public string rightFoot_name = "Puppet_R_Foot";
    public Transform rightFoot = null;
    public float rightFootXOffset = 1f;
    public float rightFootYOffset = 1f;
    public float rightFootZOffset = 1f;
    public bool mirrorRightFootXY;
    internal Quaternion rightFootRotation;

    public string rightToe_name = "Puppet_R_Toe";
    public Transform rightToe = null;
    public float rightToeXOffset = 1f;
    public float rightToeYOffset = 1f;
    public float rightToeZOffset = 1f;
    public bool mirrorRightToeXY;
    internal Quaternion rightToeRotation;

    public string rightToeEnd_name = "Puppet_BN_Eye(R)";
    public Transform rightToeEnd = null;
    public float rightToeEndXOffset = 1f;
    public float rightToeEndYOffset = 1f;
    public float rightToeEndZOffset = 1f;
    public bool mirrorRightToeEndXY;
    internal Quaternion rightToeEndRotation;

    /// <summary>
    /// Finds one bone under this component's own Transform by exact name and returns null when
    /// nothing matches. Each call collects the whole hierarchy again, so Start walks the hierarchy
    /// once per bone.
    /// </summary>
    private Transform ReassignPuppetBone(string name)
    {
        return FindChildObject(transform, name);
    }

    /// <summary>
    /// Returns the first Transform under parent, parent included, whose name equals name, or
    /// contains it when contains is true; returns null when nothing matches. The order is the one
    /// GetComponentsInChildren gives, with parent first, so when names repeat the earliest match
    /// wins.
    /// </summary>
    public Transform FindChildObject(Transform parent, string name, bool contains = false)
    {
        // Passing true includes inactive GameObjects, so a bone that is disabled when Start runs
        // is still found and is still driven by LateUpdate.
        Transform[] children = parent.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < children.Length; i++)
        {
            // In substring mode, a search string that is part of several bone names returns
            // whichever of them comes first in hierarchy order.
            if (contains)
            {
                if (children[i].name.Contains(name))
                {
                    return children[i];
                }
            }
            else
            {
                // The == operator on strings compares ordinally and is case-sensitive, so a bone
                // whose name differs only in letter case is not found and its field stays null.
                if (children[i].name == name)
                {
                    return children[i];
                }
            }
        }

        // Null is the only failure signal. Callers store it, and the null checks in LateUpdate
        // then skip that bone for capture and write alike.
        return null;
    }

    // Use this for initialization
    void Start()
    {
        //get all the references to the transforms
        head = ReassignPuppetBone(head_name);
        // Start runs once before the first Update and replaces every Transform field with the
        // lookup result. Changing a _name field later has no effect, because these lookups do not
        // run again.
        neck = ReassignPuppetBone(neck_name);
        spine2 = ReassignPuppetBone(spine2_name);
        spine1 = ReassignPuppetBone(spine1_name);
        spine0 = ReassignPuppetBone(spine0_name);
        spine = ReassignPuppetBone(spine_name);
        // Each lookup searches on its own, so the order of these assignments does not change which
        // object a field ends up holding.
        hips = ReassignPuppetBone(hips_name);

        // Left arm chain. The matching right chain is resolved further down, and the write pass
        // pairs the two field by field.
        leftShoulder = ReassignPuppetBone(leftShoulder_name);
        leftArm = ReassignPuppetBone(leftArm_name);
        leftForeArm = ReassignPuppetBone(leftForeArm_name);
        leftHand = ReassignPuppetBone(leftHand_name);

        // Left leg chain, from thigh down to the toe-end field; each is paired with the same
        // right-leg field in LateUpdate.
        leftThigh = ReassignPuppetBone(leftThigh_name);
        leftShin = ReassignPuppetBone(leftShin_name);
        leftFoot = ReassignPuppetBone(leftFoot_name);
        leftToe = ReassignPuppetBone(leftToe_name);
        leftToeEnd = ReassignPuppetBone(leftToeEnd_name);

        // All three thumb levels for each hand are resolved, matching the three thumb field groups
        // declared above.
        leftThumbFinger1 = ReassignPuppetBone(leftThumbFinger1_name);
        leftThumbFinger2 = ReassignPuppetBone(leftThumbFinger2_name);
        leftThumbFinger3 = ReassignPuppetBone(leftThumbFinger3_name);

        rightThumbFinger1 = ReassignPuppetBone(rightThumbFinger1_name);
        rightThumbFinger2 = ReassignPuppetBone(rightThumbFinger2_name);
        rightThumbFinger3 = ReassignPuppetBone(rightThumbFinger3_name);

        // Index, middle, ring and pinky fingers have two levels looked up per hand, matching their
        // declared fields.
        leftIndexFinger1 = ReassignPuppetBone(leftIndexFinger1_name);
        leftIndexFinger2 = ReassignPuppetBone(leftIndexFinger2_name);

        rightIndexFinger1 = ReassignPuppetBone(rightIndexFinger1_name);
        rightIndexFinger2 = ReassignPuppetBone(rightIndexFinger2_name);

        leftMiddleFinger1 = ReassignPuppetBone(leftMiddleFinger1_name);
        leftMiddleFinger2 = ReassignPuppetBone(leftMiddleFinger2_name);

        rightMiddleFinger1 = ReassignPuppetBone(rightMiddleFinger1_name);
        rightMiddleFinger2 = ReassignPuppetBone(rightMiddleFinger2_name);

        leftRingFinger1 = ReassignPuppetBone(leftRingFinger1_name);
        leftRingFinger2 = ReassignPuppetBone(leftRingFinger2_name);

        rightRingFinger1 = ReassignPuppetBone(rightRingFinger1_name);
        rightRingFinger2 = ReassignPuppetBone(rightRingFinger2_name);

        leftPinkyFinger1 = ReassignPuppetBone(leftPinkyFinger1_name);
        leftPinkyFinger2 = ReassignPuppetBone(leftPinkyFinger2_name);

        rightPinkyFinger1 = ReassignPuppetBone(rightPinkyFinger1_name);
        rightPinkyFinger2 = ReassignPuppetBone(rightPinkyFinger2_name);


        // Right arm chain. Its stored rotations become the left arm's pose once mirroring is on.
        rightShoulder = ReassignPuppetBone(rightShoulder_name);
        rightArm = ReassignPuppetBone(rightArm_name);
        rightForeArm = ReassignPuppetBone(rightForeArm_name);
        rightHand = ReassignPuppetBone(rightHand_name);

        // Right leg chain, the source for the left leg in the write pass.
        rightThigh = ReassignPuppetBone(rightThigh_name);
        rightShin = ReassignPuppetBone(rightShin_name);
        rightFoot = ReassignPuppetBone(rightFoot_name);
        rightToe = ReassignPuppetBone(rightToe_name);
        rightToeEnd = ReassignPuppetBone(rightToeEnd_name);
    }

    /// <summary>
    /// Runs before LateUpdate in the same frame, so the flags it sets decide this frame's
    /// reflections. There are three cases: mirrorXY on and not latched sets every flag and latches;
    /// mirrorXY on and latched changes nothing; mirrorXY off clears every flag and the latch.
    /// </summary>
    void Update()
    {
        // Because alreadySet is set at the end of this branch, it runs only on the first frame
        // mirrorXY is seen on, and again after mirrorXY has been off.
        if ((mirrorXY == true) && !alreadySet)
        {
            // Every per-bone flag is listed here. A bone left out would keep its old flag when
            // mirrorXY comes on and would still get the y-and-z negation.
            this.mirrorHeadXY = true;
            this.mirrorNeckXY = true;
            this.mirrorHipsXY = true;

            this.mirrorLeftHandXY = true;
            this.mirrorLeftForearmXY = true;
            this.mirrorLeftArmXY = true;

            this.mirrorLeftFootXY = true;

            // Finger flags are set for both hands. In the write pass, each flag belongs to the
            // bone that receives the rotation, not to the one that supplied it.
            this.mirrorLeftIndexFinger1XY = true;
            this.mirrorLeftIndexFinger2XY = true;

            this.mirrorRightIndexFinger1XY = true;
            this.mirrorRightIndexFinger2XY = true;

            this.mirrorLeftThumbFinger1XY = true;
            this.mirrorLeftThumbFinger2XY = true;
            this.mirrorLeftThumbFinger3XY = true;

            this.mirrorRightThumbFinger1XY = true;
            this.mirrorRightThumbFinger2XY = true;
            this.mirrorRightThumbFinger3XY = true;

            this.mirrorLeftMiddleFinger1XY = true;
            this.mirrorLeftMiddleFinger2XY = true;

            this.mirrorRightMiddleFinger1XY = true;
            this.mirrorRightMiddleFinger2XY = true;

            this.mirrorLeftRingFinger1XY = true;
            this.mirrorLeftRingFinger2XY = true;
            this.mirrorRightRingFinger1XY = true;
            this.mirrorRightRingFinger2XY = true;

            this.mirrorLeftPinkyFinger1XY = true;
            this.mirrorLeftPinkyFinger2XY = true;

            this.mirrorRightPinkyFinger1XY = true;
            this.mirrorRightPinkyFinger2XY = true;

            this.mirrorLeftShinXY = true;
            this.mirrorLeftShoulderXY = true;
            this.mirrorLeftThighXY = true;
            this.mirrorLeftToeEndXY = true;
            this.mirrorLeftToeXY = true;

            this.mirrorRightArmXY = true;
            this.mirrorRightFootXY = true;
            this.mirrorRightForearmXY = true;
            this.mirrorRightHandXY = true;
            this.mirrorRightShinXY = true;
            this.mirrorRightShoulderXY = true;
            this.mirrorRightThighXY = true;
            this.mirrorRightToeEndXY = true;
            this.mirrorRightToeXY = true;

            // Spine flags cover the center bones, which are reflected in place rather than
            // swapped.
            this.mirrorSpine0XY = true;

            this.mirrorSpine1XY = true;

            this.mirrorSpine2XY = true;

            this.mirrorSpineXY = true;

            // Latching here lets per-bone flags be edited while mirrorXY stays on; without it,
            // this branch would reset them to true every frame.
            alreadySet = true;
        }
        else if (mirrorXY == false)
        {
            // This branch runs on every frame mirrorXY is off, not only when it changes. A
            // per-bone flag set elsewhere is therefore cleared before LateUpdate reads it.
            this.mirrorHeadXY = false;
            this.mirrorNeckXY = false;
            this.mirrorHipsXY = false;

            this.mirrorLeftHandXY = false;
            this.mirrorLeftForearmXY = false;
            this.mirrorLeftArmXY = false;

            this.mirrorLeftFootXY = false;

            this.mirrorLeftIndexFinger1XY = false;
            this.mirrorLeftIndexFinger2XY = false;

            this.mirrorRightIndexFinger1XY = false;
            this.mirrorRightIndexFinger2XY = false;

            this.mirrorLeftThumbFinger1XY = false;
            this.mirrorLeftThumbFinger2XY = false;
            this.mirrorLeftThumbFinger3XY = false;

            this.mirrorRightThumbFinger1XY = false;
            this.mirrorRightThumbFinger2XY = false;
            this.mirrorRightThumbFinger3XY = false;

            this.mirrorLeftMiddleFinger1XY = false;
            this.mirrorLeftMiddleFinger2XY = false;

            this.mirrorRightMiddleFinger1XY = false;
            this.mirrorRightMiddleFinger2XY = false;
            this.mirrorLeftRingFinger1XY = false;
            this.mirrorLeftRingFinger2XY = false;
            this.mirrorRightRingFinger1XY = false;
            this.mirrorRightRingFinger2XY = false;

            // Pinky flags are cleared along with the rest, so after this branch every bone takes
            // the y-and-z negation if mirrorYZ keeps the write pass running.
            this.mirrorLeftPinkyFinger1XY = false;
            this.mirrorLeftPinkyFinger2XY = false;

            this.mirrorRightPinkyFinger1XY = false;
            this.mirrorRightPinkyFinger2XY = false;

            this.mirrorLeftShinXY = false;
            this.mirrorLeftShoulderXY = false;
            this.mirrorLeftThighXY = false;
            this.mirrorLeftToeEndXY = false;
            this.mirrorLeftToeXY = false;

            this.mirrorRightArmXY = false;
            this.mirrorRightFootXY = false;
            this.mirrorRightForearmXY = false;
            this.mirrorRightHandXY = false;
            this.mirrorRightShinXY = false;
            this.mirrorRightShoulderXY = false;
            this.mirrorRightThighXY = false;
            this.mirrorRightToeEndXY = false;
            this.mirrorRightToeXY = false;

            this.mirrorSpine0XY = false;

            this.mirrorSpine1XY = false;

            this.mirrorSpine2XY = false;

            this.mirrorSpineXY = false;

            // Clearing the latch means that turning mirrorXY on again forces every flag back to
            // true, discarding per-bone edits made earlier.
            alreadySet = false;
        }
    }

    /// <summary>
    /// Works in two passes. First, each found bone's localRotation, as animation left it earlier in
    /// the frame, is multiplied by its Euler offset and stored. Then, if mirroring is on, the
    /// stored values are reflected and written. Storing everything first matters because left and
    /// right bones read each other's values.
    /// </summary>
    void LateUpdate()
    {
        // The capture runs even when both mirror switches are off; the stored values are then
        // simply not used that frame.
        if (head != null)
        {
            // Quaternion.Euler(1, 1, 1) turns one degree about z, then x, then y; multiplied on
            // the right, it acts in the bone's local frame. Offsets of 0, 0, 0 give the identity,
            // so the stored value equals the current pose. If nothing rewrites this bone between
            // frames, the pose read here is the one LateUpdate wrote last frame.
            headRotation = head.transform.localRotation * Quaternion.Euler(headXOffset, headYOffset, headZOffset);
        }
        if (neck != null)
        {
            // Each bone's offsets are independent, and only local rotations are read, so tuning
            // the neck does not change the head's stored value.
            neckRotation = neck.transform.localRotation * Quaternion.Euler(neckXOffset, neckYOffset, neckZOffset);
        }
        if (spine2 != null)
        {
            // Spine captures follow the same pattern. Because only localRotation is read, the
            // result does not depend on where parent bones currently point.
            spine2Rotation = spine2.transform.localRotation * Quaternion.Euler(spine2XOffset, spine2YOffset, spine2ZOffset);
        }
        if (spine1 != null)
        {
            spine1Rotation = spine1.transform.localRotation * Quaternion.Euler(spine1XOffset, spine1YOffset, spine1ZOffset);
        }
        if (spine0 != null)
        {
            spine0Rotation = spine0.transform.localRotation * Quaternion.Euler(spine0XOffset, spine0YOffset, spine0ZOffset);
        }
        if (spine != null)
        {
            spineRotation = spine.transform.localRotation * Quaternion.Euler(spineXOffset, spineYOffset, spineZOffset);
        }
        if (hips != null)
        {
            // Hips is the last center-bone capture. Like the others, this value feeds only the
            // hips themselves in the write pass.
            hipsRotation = hips.transform.localRotation * Quaternion.Euler(hipsXOffset, hipsYOffset, hipsZOffset);
        }
        if (leftShoulder != null)
        {
            // Left-side captures are used by the right-side bones. leftShoulderRotation is written
            // to rightShoulder, so these offsets shape the partner's pose, not this bone's.
            leftShoulderRotation = leftShoulder.transform.localRotation * Quaternion.Euler(leftShoulderXOffset, leftShoulderYOffset, leftShoulderZOffset);
        }
        if (leftArm != null)
        {
            // leftArmRotation becomes rightArm's pose, so an offset meant to adjust the right arm
            // goes in the leftArm offset fields.
            leftArmRotation = leftArm.transform.localRotation * Quaternion.Euler(leftArmXOffset, leftArmYOffset, leftArmZOffset);
        }
        if (leftForeArm != null)
        {
            leftForeArmRotation = leftForeArm.transform.localRotation * Quaternion.Euler(leftForeArmXOffset, leftForeArmYOffset, leftForeArmZOffset);
        }
        if (leftHand != null)
        {
            // Hand captures complete the left arm chain; their stored values move to rightHand in
            // the write pass.
            leftHandRotation = leftHand.transform.localRotation * Quaternion.Euler(leftHandXOffset, leftHandYOffset, leftHandZOffset);
        }

        if (leftIndexFinger1 != null)
        {
            // Finger captures follow the same rule: leftIndexFinger1's offsets end up on
            // rightIndexFinger1.
            leftIndexFinger1Rotation = leftIndexFinger1.transform.localRotation * Quaternion.Euler(leftIndexFinger1XOffset, leftIndexFinger1YOffset, leftIndexFinger1ZOffset);
        }
        if (leftIndexFinger2 != null)
        {
            leftIndexFinger2Rotation = leftIndexFinger2.transform.localRotation * Quaternion.Euler(leftIndexFinger2XOffset, leftIndexFinger2YOffset, leftIndexFinger2ZOffset);
        }

        if (rightIndexFinger1 != null)
        {
            // Right-side captures go the other way, into the left bones, so both sides must be
            // stored before either is written.
            rightIndexFinger1Rotation = rightIndexFinger1.transform.localRotation * Quaternion.Euler(rightIndexFinger1XOffset, rightIndexFinger1YOffset, rightIndexFinger1ZOffset);
        }
        if (rightIndexFinger2 != null)
        {
            rightIndexFinger2Rotation = rightIndexFinger2.transform.localRotation * Quaternion.Euler(rightIndexFinger2XOffset, rightIndexFinger2YOffset, rightIndexFinger2ZOffset);
        }

        if (leftThumbFinger1 != null)
        {
            // All three thumb levels are captured for each hand before any thumb is written, so
            // the exchange below reads values from before the swap.
            leftThumbFinger1Rotation = leftThumbFinger1.transform.localRotation * Quaternion.Euler(leftThumbFinger1XOffset, leftThumbFinger1YOffset, leftThumbFinger1ZOffset);
        }
        if (leftThumbFinger2 != null)
        {
            leftThumbFinger2Rotation = leftThumbFinger2.transform.localRotation * Quaternion.Euler(leftThumbFinger2XOffset, leftThumbFinger2YOffset, leftThumbFinger2ZOffset);
        }
        if (leftThumbFinger3 != null)
        {
            leftThumbFinger3Rotation = leftThumbFinger3.transform.localRotation * Quaternion.Euler(leftThumbFinger3XOffset, leftThumbFinger3YOffset, leftThumbFinger3ZOffset);
        }

        if (rightThumbFinger1 != null)
        {
            rightThumbFinger1Rotation = rightThumbFinger1.transform.localRotation * Quaternion.Euler(rightThumbFinger1XOffset, rightThumbFinger1YOffset, rightThumbFinger1ZOffset);
        }
        if (rightThumbFinger2 != null)
        {
            rightThumbFinger2Rotation = rightThumbFinger2.transform.localRotation * Quaternion.Euler(rightThumbFinger2XOffset, rightThumbFinger2YOffset, rightThumbFinger2ZOffset);
        }
        if (rightThumbFinger3 != null)
        {
            rightThumbFinger3Rotation = rightThumbFinger3.transform.localRotation * Quaternion.Euler(rightThumbFinger3XOffset, rightThumbFinger3YOffset, rightThumbFinger3ZOffset);
        }

        // Middle finger captures; as with every paired bone, a value stored here is used only if
        // both partners were found.
        if (leftMiddleFinger1 != null)
        {
            leftMiddleFinger1Rotation = leftMiddleFinger1.transform.localRotation * Quaternion.Euler(leftMiddleFinger1XOffset, leftMiddleFinger1YOffset, leftMiddleFinger1ZOffset);
        }
        if (leftMiddleFinger2 != null)
        {
            leftMiddleFinger2Rotation = leftMiddleFinger2.transform.localRotation * Quaternion.Euler(leftMiddleFinger2XOffset, leftMiddleFinger2YOffset, leftMiddleFinger2ZOffset);
        }

        if (rightMiddleFinger1 != null)
        {
            rightMiddleFinger1Rotation = rightMiddleFinger1.transform.localRotation * Quaternion.Euler(rightMiddleFinger1XOffset, rightMiddleFinger1YOffset, rightMiddleFinger1ZOffset);
        }
        if (rightMiddleFinger2 != null)
        {
            rightMiddleFinger2Rotation = rightMiddleFinger2.transform.localRotation * Quaternion.Euler(rightMiddleFinger2XOffset, rightMiddleFinger2YOffset, rightMiddleFinger2ZOffset);
        }

        if (leftRingFinger1 != null)
        {
            leftRingFinger1Rotation = leftRingFinger1.transform.localRotation * Quaternion.Euler(leftRingFinger1XOffset, leftRingFinger1YOffset, leftRingFinger1ZOffset);
        }
        if (leftRingFinger2 != null)
        {
            leftRingFinger2Rotation = leftRingFinger2.transform.localRotation * Quaternion.Euler(leftRingFinger2XOffset, leftRingFinger2YOffset, leftRingFinger2ZOffset);
        }

        if (rightRingFinger1 != null)
        {
            rightRingFinger1Rotation = rightRingFinger1.transform.localRotation * Quaternion.Euler(rightRingFinger1XOffset, rightRingFinger1YOffset, rightRingFinger1ZOffset);
        }
        if (rightRingFinger2 != null)
        {
            rightRingFinger2Rotation = rightRingFinger2.transform.localRotation * Quaternion.Euler(rightRingFinger2XOffset, rightRingFinger2YOffset, rightRingFinger2ZOffset);
        }

        // Pinky captures end the hand section; the stored values go to the opposite hand's pinky.
        if (leftPinkyFinger1 != null)
        {
            leftPinkyFinger1Rotation = leftPinkyFinger1.transform.localRotation * Quaternion.Euler(leftPinkyFinger1XOffset, leftPinkyFinger1YOffset, leftPinkyFinger1ZOffset);
        }
        if (leftPinkyFinger2 != null)
        {
            leftPinkyFinger2Rotation = leftPinkyFinger2.transform.localRotation * Quaternion.Euler(leftPinkyFinger2XOffset, leftPinkyFinger2YOffset, leftPinkyFinger2ZOffset);
        }

        if (rightPinkyFinger1 != null)
        {
            rightPinkyFinger1Rotation = rightPinkyFinger1.transform.localRotation * Quaternion.Euler(rightPinkyFinger1XOffset, rightPinkyFinger1YOffset, rightPinkyFinger1ZOffset);
        }
        if (rightPinkyFinger2 != null)
        {
            rightPinkyFinger2Rotation = rightPinkyFinger2.transform.localRotation * Quaternion.Euler(rightPinkyFinger2XOffset, rightPinkyFinger2YOffset, rightPinkyFinger2ZOffset);
        }


        // Leg captures. leftThigh's offsets shape rightThigh in the write pass, and the reverse.
        if (leftThigh != null)
        {
            leftThighRotation = leftThigh.transform.localRotation * Quaternion.Euler(leftThighXOffset, leftThighYOffset, leftThighZOffset);
        }
        if (leftShin != null)
        {
            leftShinRotation = leftShin.transform.localRotation * Quaternion.Euler(leftShinXOffset, leftShinYOffset, leftShinZOffset);
        }
        if (leftFoot != null)
        {
            leftFootRotation = leftFoot.transform.localRotation * Quaternion.Euler(leftFootXOffset, leftFootYOffset, leftFootZOffset);
        }
        if (leftToe != null)
        {
            leftToeRotation = leftToe.transform.localRotation * Quaternion.Euler(leftToeXOffset, leftToeYOffset, leftToeZOffset);
        }
        if (leftToeEnd != null)
        {
            leftToeEndRotation = leftToeEnd.transform.localRotation * Quaternion.Euler(leftToeEndXOffset, leftToeEndYOffset, leftToeEndZOffset);
        }

        if (rightShoulder != null)
        {
            // Right arm captures. These are the source values for the left arm when it is written
            // later in this method.
            rightShoulderRotation = rightShoulder.transform.localRotation * Quaternion.Euler(rightShoulderXOffset, rightShoulderYOffset, rightShoulderZOffset);
        }
        if (rightArm != null)
        {
            rightArmRotation = rightArm.transform.localRotation * Quaternion.Euler(rightArmXOffset, rightArmYOffset, rightArmZOffset);
        }
        if (rightForeArm != null)
        {
            rightForeArmRotation = rightForeArm.transform.localRotation * Quaternion.Euler(rightForeArmXOffset, rightForeArmYOffset, rightForeArmZOffset);
        }
        if (rightHand != null)
        {
            rightHandRotation = rightHand.transform.localRotation * Quaternion.Euler(rightHandXOffset, rightHandYOffset, rightHandZOffset);
        }

        // Right leg captures, the source values for the left leg.
        if (rightThigh != null)
        {
            rightThighRotation = rightThigh.transform.localRotation * Quaternion.Euler(rightThighXOffset, rightThighYOffset, rightThighZOffset);
        }
        if (rightShin != null)
        {
            rightShinRotation = rightShin.transform.localRotation * Quaternion.Euler(rightShinXOffset, rightShinYOffset, rightShinZOffset);
        }
        if (rightFoot != null)
        {
            rightFootRotation = rightFoot.transform.localRotation * Quaternion.Euler(rightFootXOffset, rightFootYOffset, rightFootZOffset);
        }
        if (rightToe != null)
        {
            rightToeRotation = rightToe.transform.localRotation * Quaternion.Euler(rightToeXOffset, rightToeYOffset, rightToeZOffset);
        }
        if (rightToeEnd != null)
        {
            // Last capture. Stored values for bones that were not found keep whatever they held,
            // and they are never read, because every write below also requires its source bone to
            // be non-null.
            rightToeEndRotation = rightToeEnd.transform.localRotation * Quaternion.Euler(rightToeEndXOffset, rightToeEndYOffset, rightToeEndZOffset);
        }

        #region Mirrored
        // Either switch enables the write pass. mirrorYZ and mirrorXY do not select different math
        // here; only the per-bone flags do.
        if ((this.mirrorYZ == true) || (this.mirrorXY == true))
        {
            // Center bones are reflected in place: the bone takes its own stored rotation, and
            // then two of its components are negated.
            if (head != null)
            {
                // The negation below reads localRotation back, so it acts on the stored value with
                // offsets already applied, not on the pose animation produced.
                head.transform.localRotation = headRotation;
                if (this.mirrorHeadXY == false)
                {
                    // Negating y and z while keeping x and w mirrors the rotation through the
                    // bone's local YZ plane. For example, 90 degrees around Y is (0, 0.707, 0,
                    // 0.707) and becomes (0, -0.707, 0, 0.707), which is -90 degrees around Y; 90
                    // degrees around X, (0.707, 0, 0, 0.707), stays unchanged.
                    head.transform.localRotation = new Quaternion(head.transform.localRotation.x, head.transform.localRotation.y * -1, head.transform.localRotation.z * -1, head.transform.localRotation.w);
                }
                else
                {
                    // Negating x and y keeps z and w, mirroring through the local XY plane
                    // instead. The same Y turn again becomes (0, -0.707, 0, 0.707), but the X turn
                    // now becomes (-0.707, 0, 0, 0.707). Negating two components keeps the
                    // quaternion's length, so the result stays a unit rotation.
                    head.transform.localRotation = new Quaternion(head.transform.localRotation.x * -1, head.transform.localRotation.y * -1, head.transform.localRotation.z, head.transform.localRotation.w);
                }
            }

            // Same in-place reflection as the head, chosen by the neck's own flag. Head and neck
            // can use different planes when their flags are edited separately while mirrorXY is
            // on.
            if (neck != null)
            {
                neck.transform.localRotation = neckRotation;
                if (this.mirrorNeckXY == false)
                {
                    neck.transform.localRotation = new Quaternion(neck.transform.localRotation.x, neck.transform.localRotation.y * -1, neck.transform.localRotation.z * -1, neck.transform.localRotation.w);
                }
                else
                {
                    neck.transform.localRotation = new Quaternion(neck.transform.localRotation.x * -1, neck.transform.localRotation.y * -1, neck.transform.localRotation.z, neck.transform.localRotation.w);
                }
            }

            // Spine bones are reflected in place in turn. The order of these writes does not
            // change any result, because each one reads only stored values and its own
            // just-written transform.
            if (spine2 != null)
            {
                spine2.transform.localRotation = spine2Rotation;
                if (this.mirrorSpine2XY == false)
                {
                    spine2.transform.localRotation = new Quaternion(spine2.transform.localRotation.x, spine2.transform.localRotation.y * -1, spine2.transform.localRotation.z * -1, spine2.transform.localRotation.w);
                }
                else
                {
                    spine2.transform.localRotation = new Quaternion(spine2.transform.localRotation.x * -1, spine2.transform.localRotation.y * -1, spine2.transform.localRotation.z, spine2.transform.localRotation.w);
                }
            }

            if (spine1 != null)
            {
                spine1.transform.localRotation = spine1Rotation;
                if (this.mirrorSpine1XY == false)
                {
                    spine1.transform.localRotation = new Quaternion(spine1.transform.localRotation.x, spine1.transform.localRotation.y * -1, spine1.transform.localRotation.z * -1, spine1.transform.localRotation.w);
                }
                else
                {
                    spine1.transform.localRotation = new Quaternion(spine1.transform.localRotation.x * -1, spine1.transform.localRotation.y * -1, spine1.transform.localRotation.z, spine1.transform.localRotation.w);
                }
            }

            if (spine0 != null)
            {
                spine0.transform.localRotation = spine0Rotation;
                if (this.mirrorSpine0XY == false)
                {
                    spine0.transform.localRotation = new Quaternion(spine0.transform.localRotation.x, spine0.transform.localRotation.y * -1, spine0.transform.localRotation.z * -1, spine0.transform.localRotation.w);
                }
                else
                {
                    spine0.transform.localRotation = new Quaternion(spine0.transform.localRotation.x * -1, spine0.transform.localRotation.y * -1, spine0.transform.localRotation.z, spine0.transform.localRotation.w);
                }
            }

            if (spine != null)
            {
                spine.transform.localRotation = spineRotation;
                if (this.mirrorSpineXY == false)
                {
                    spine.transform.localRotation = new Quaternion(spine.transform.localRotation.x, spine.transform.localRotation.y * -1, spine.transform.localRotation.z * -1, spine.transform.localRotation.w);
                }
                else
                {
                    spine.transform.localRotation = new Quaternion(spine.transform.localRotation.x * -1, spine.transform.localRotation.y * -1, spine.transform.localRotation.z, spine.transform.localRotation.w);
                }
            }

            // Hips is the last center bone. All in-place reflections come before the left-right
            // exchange, though swapping that order would give the same poses, since no write reads
            // another bone's transform.
            if (hips != null)
            {
                hips.transform.localRotation = hipsRotation;
                if (this.mirrorHipsXY == false)
                {
                    hips.transform.localRotation = new Quaternion(hips.transform.localRotation.x, hips.transform.localRotation.y * -1, hips.transform.localRotation.z * -1, hips.transform.localRotation.w);
                }
                else
                {
                    hips.transform.localRotation = new Quaternion(hips.transform.localRotation.x * -1, hips.transform.localRotation.y * -1, hips.transform.localRotation.z, hips.transform.localRotation.w);
                }
            }

            if (rightShoulder != null && leftShoulder != null)
            {
                // The value comes from leftShoulderRotation as captured this frame. A bone whose
                // partner is missing keeps its own pose.
                rightShoulder.transform.localRotation = leftShoulderRotation;
                // The flag checked is the one for the receiving bone, rightShoulder, not for
                // leftShoulder, which supplied the rotation.
                if (this.mirrorRightShoulderXY == false)
                {
                    rightShoulder.transform.localRotation = new Quaternion(rightShoulder.transform.localRotation.x, rightShoulder.transform.localRotation.y * -1, rightShoulder.transform.localRotation.z * -1, rightShoulder.transform.localRotation.w);
                }
                else
                {
                    rightShoulder.transform.localRotation = new Quaternion(rightShoulder.transform.localRotation.x * -1, rightShoulder.transform.localRotation.y * -1, rightShoulder.transform.localRotation.z, rightShoulder.transform.localRotation.w);
                }
            }

            // For example, if leftArm's stored rotation is 30 degrees around its local Y, (0,
            // 0.259, 0, 0.966), rightArm receives (0, -0.259, 0, 0.966) with either flag: the same
            // turn in the other direction.
            if (rightArm != null && leftArm != null)
            {
                rightArm.transform.localRotation = leftArmRotation;
                if (this.mirrorRightArmXY == false)
                {
                    rightArm.transform.localRotation = new Quaternion(rightArm.transform.localRotation.x, rightArm.transform.localRotation.y * -1, rightArm.transform.localRotation.z * -1, rightArm.transform.localRotation.w);
                }
                else
                {
                    rightArm.transform.localRotation = new Quaternion(rightArm.transform.localRotation.x * -1, rightArm.transform.localRotation.y * -1, rightArm.transform.localRotation.z, rightArm.transform.localRotation.w);
                }
            }

            // For example, a 40-degree bend around local Z, (0, 0, 0.342, 0.940), reaches
            // rightForeArm as (0, 0, -0.342, 0.940) when its flag is false, and unchanged when the
            // flag is true.
            if (rightForeArm != null && leftForeArm != null)
            {
                rightForeArm.transform.localRotation = leftForeArmRotation;
                if (this.mirrorRightForearmXY == false)
                {
                    rightForeArm.transform.localRotation = new Quaternion(rightForeArm.transform.localRotation.x, rightForeArm.transform.localRotation.y * -1, rightForeArm.transform.localRotation.z * -1, rightForeArm.transform.localRotation.w);
                }
                else
                {
                    rightForeArm.transform.localRotation = new Quaternion(rightForeArm.transform.localRotation.x * -1, rightForeArm.transform.localRotation.y * -1, rightForeArm.transform.localRotation.z, rightForeArm.transform.localRotation.w);
                }
            }

            // Hand exchange. Both hands must have been found; otherwise neither is written, and
            // each keeps the pose it had before LateUpdate, without offset or reflection.
            if (rightHand != null && leftHand != null)
            {
                rightHand.transform.localRotation = leftHandRotation;
                if (this.mirrorRightHandXY == false)
                {
                    rightHand.transform.localRotation = new Quaternion(rightHand.transform.localRotation.x, rightHand.transform.localRotation.y * -1, rightHand.transform.localRotation.z * -1, rightHand.transform.localRotation.w);
                }
                else
                {
                    rightHand.transform.localRotation = new Quaternion(rightHand.transform.localRotation.x * -1, rightHand.transform.localRotation.y * -1, rightHand.transform.localRotation.z, rightHand.transform.localRotation.w);
                }
            }

            // Finger exchanges begin with the index finger. The right finger takes the left
            // finger's stored rotation, reflected by the right finger's own flag.
            if (rightIndexFinger1 != null && leftIndexFinger1 != null)
            {
                rightIndexFinger1.transform.localRotation = leftIndexFinger1Rotation;
                if (this.mirrorRightIndexFinger1XY == false)
                {
                    rightIndexFinger1.transform.localRotation = new Quaternion(rightIndexFinger1.transform.localRotation.x, rightIndexFinger1.transform.localRotation.y * -1, rightIndexFinger1.transform.localRotation.z * -1, rightIndexFinger1.transform.localRotation.w);
                }
                else
                {
                    rightIndexFinger1.transform.localRotation = new Quaternion(rightIndexFinger1.transform.localRotation.x * -1, rightIndexFinger1.transform.localRotation.y * -1, rightIndexFinger1.transform.localRotation.z, rightIndexFinger1.transform.localRotation.w);
                }
            }

            // Second index level, paired by level number with the left hand's second index bone.
            if (rightIndexFinger2 != null && leftIndexFinger2 != null)
            {
                rightIndexFinger2.transform.localRotation = leftIndexFinger2Rotation;
                if (this.mirrorRightIndexFinger2XY == false)
                {
                    rightIndexFinger2.transform.localRotation = new Quaternion(rightIndexFinger2.transform.localRotation.x, rightIndexFinger2.transform.localRotation.y * -1, rightIndexFinger2.transform.localRotation.z * -1, rightIndexFinger2.transform.localRotation.w);
                }
                else
                {
                    rightIndexFinger2.transform.localRotation = new Quaternion(rightIndexFinger2.transform.localRotation.x * -1, rightIndexFinger2.transform.localRotation.y * -1, rightIndexFinger2.transform.localRotation.z, rightIndexFinger2.transform.localRotation.w);
                }
            }

            // The reverse direction uses rightIndexFinger1Rotation, which was stored before
            // rightIndexFinger1 was overwritten just above. The two fingers therefore truly swap,
            // rather than both ending up with the left pose.
            if (leftIndexFinger1 != null && rightIndexFinger1 != null)
            {
                leftIndexFinger1.transform.localRotation = rightIndexFinger1Rotation;
                if (this.mirrorLeftIndexFinger1XY == false)
                {
                    leftIndexFinger1.transform.localRotation = new Quaternion(leftIndexFinger1.transform.localRotation.x, leftIndexFinger1.transform.localRotation.y * -1, leftIndexFinger1.transform.localRotation.z * -1, leftIndexFinger1.transform.localRotation.w);
                }
                else
                {
                    leftIndexFinger1.transform.localRotation = new Quaternion(leftIndexFinger1.transform.localRotation.x * -1, leftIndexFinger1.transform.localRotation.y * -1, leftIndexFinger1.transform.localRotation.z, leftIndexFinger1.transform.localRotation.w);
                }
            }

            // Second index level in reverse; like every write here, it reads the stored value, not
            // the partner's transform.
            if (leftIndexFinger2 != null && rightIndexFinger2 != null)
            {
                leftIndexFinger2.transform.localRotation = rightIndexFinger2Rotation;
                if (this.mirrorLeftIndexFinger2XY == false)
                {
                    leftIndexFinger2.transform.localRotation = new Quaternion(leftIndexFinger2.transform.localRotation.x, leftIndexFinger2.transform.localRotation.y * -1, leftIndexFinger2.transform.localRotation.z * -1, leftIndexFinger2.transform.localRotation.w);
                }
                else
                {
                    leftIndexFinger2.transform.localRotation = new Quaternion(leftIndexFinger2.transform.localRotation.x * -1, leftIndexFinger2.transform.localRotation.y * -1, leftIndexFinger2.transform.localRotation.z, leftIndexFinger2.transform.localRotation.w);
                }
            }

            // Thumb exchange, right side first, for all three levels, each from the left thumb at
            // the same level.
            if (rightThumbFinger1 != null && leftThumbFinger1 != null)
            {
                rightThumbFinger1.transform.localRotation = leftThumbFinger1Rotation;
                if (this.mirrorRightThumbFinger1XY == false)
                {
                    rightThumbFinger1.transform.localRotation = new Quaternion(rightThumbFinger1.transform.localRotation.x, rightThumbFinger1.transform.localRotation.y * -1, rightThumbFinger1.transform.localRotation.z * -1, rightThumbFinger1.transform.localRotation.w);
                }
                else
                {
                    rightThumbFinger1.transform.localRotation = new Quaternion(rightThumbFinger1.transform.localRotation.x * -1, rightThumbFinger1.transform.localRotation.y * -1, rightThumbFinger1.transform.localRotation.z, rightThumbFinger1.transform.localRotation.w);
                }
            }
            if (rightThumbFinger2 != null && leftThumbFinger2 != null)
            {
                rightThumbFinger2.transform.localRotation = leftThumbFinger2Rotation;
                if (this.mirrorRightThumbFinger2XY == false)
                {
                    rightThumbFinger2.transform.localRotation = new Quaternion(rightThumbFinger2.transform.localRotation.x, rightThumbFinger2.transform.localRotation.y * -1, rightThumbFinger2.transform.localRotation.z * -1, rightThumbFinger2.transform.localRotation.w);
                }
                else
                {
                    rightThumbFinger2.transform.localRotation = new Quaternion(rightThumbFinger2.transform.localRotation.x * -1, rightThumbFinger2.transform.localRotation.y * -1, rightThumbFinger2.transform.localRotation.z, rightThumbFinger2.transform.localRotation.w);
                }
            }
            if (rightThumbFinger3 != null && leftThumbFinger3 != null)
            {
                rightThumbFinger3.transform.localRotation = leftThumbFinger3Rotation;
                if (this.mirrorRightThumbFinger3XY == false)
                {
                    rightThumbFinger3.transform.localRotation = new Quaternion(rightThumbFinger3.transform.localRotation.x, rightThumbFinger3.transform.localRotation.y * -1, rightThumbFinger3.transform.localRotation.z * -1, rightThumbFinger3.transform.localRotation.w);
                }
                else
                {
                    rightThumbFinger3.transform.localRotation = new Quaternion(rightThumbFinger3.transform.localRotation.x * -1, rightThumbFinger3.transform.localRotation.y * -1, rightThumbFinger3.transform.localRotation.z, rightThumbFinger3.transform.localRotation.w);
                }
            }

            // Left thumbs receive the right thumbs' stored rotations, which still hold this
            // frame's pose from before the right thumbs were written above.
            if (leftThumbFinger1 != null && rightThumbFinger1 != null)
            {
                leftThumbFinger1.transform.localRotation = rightThumbFinger1Rotation;
                if (this.mirrorLeftThumbFinger1XY == false)
                {
                    leftThumbFinger1.transform.localRotation = new Quaternion(leftThumbFinger1.transform.localRotation.x, leftThumbFinger1.transform.localRotation.y * -1, leftThumbFinger1.transform.localRotation.z * -1, leftThumbFinger1.transform.localRotation.w);
                }
                else
                {
                    leftThumbFinger1.transform.localRotation = new Quaternion(leftThumbFinger1.transform.localRotation.x * -1, leftThumbFinger1.transform.localRotation.y * -1, leftThumbFinger1.transform.localRotation.z, leftThumbFinger1.transform.localRotation.w);
                }
            }
            if (leftThumbFinger2 != null && rightThumbFinger2 != null)
            {
                leftThumbFinger2.transform.localRotation = rightThumbFinger2Rotation;
                if (this.mirrorLeftThumbFinger2XY == false)
                {
                    leftThumbFinger2.transform.localRotation = new Quaternion(leftThumbFinger2.transform.localRotation.x, leftThumbFinger2.transform.localRotation.y * -1, leftThumbFinger2.transform.localRotation.z * -1, leftThumbFinger2.transform.localRotation.w);
                }
                else
                {
                    leftThumbFinger2.transform.localRotation = new Quaternion(leftThumbFinger2.transform.localRotation.x * -1, leftThumbFinger2.transform.localRotation.y * -1, leftThumbFinger2.transform.localRotation.z, leftThumbFinger2.transform.localRotation.w);
                }
            }
            if (leftThumbFinger3 != null && rightThumbFinger3 != null)
            {
                leftThumbFinger3.transform.localRotation = rightThumbFinger3Rotation;
                if (this.mirrorLeftThumbFinger3XY == false)
                {
                    leftThumbFinger3.transform.localRotation = new Quaternion(leftThumbFinger3.transform.localRotation.x, leftThumbFinger3.transform.localRotation.y * -1, leftThumbFinger3.transform.localRotation.z * -1, leftThumbFinger3.transform.localRotation.w);
                }
                else
                {
                    leftThumbFinger3.transform.localRotation = new Quaternion(leftThumbFinger3.transform.localRotation.x * -1, leftThumbFinger3.transform.localRotation.y * -1, leftThumbFinger3.transform.localRotation.z, leftThumbFinger3.transform.localRotation.w);
                }
            }

            // Middle finger exchange, paired by level like the index and thumb.
            if (rightMiddleFinger1 != null && leftMiddleFinger1 != null)
            {
                rightMiddleFinger1.transform.localRotation = leftMiddleFinger1Rotation;
                if (this.mirrorRightMiddleFinger1XY == false)
                {
                    rightMiddleFinger1.transform.localRotation = new Quaternion(rightMiddleFinger1.transform.localRotation.x, rightMiddleFinger1.transform.localRotation.y * -1, rightMiddleFinger1.transform.localRotation.z * -1, rightMiddleFinger1.transform.localRotation.w);
                }
                else
                {
                    rightMiddleFinger1.transform.localRotation = new Quaternion(rightMiddleFinger1.transform.localRotation.x * -1, rightMiddleFinger1.transform.localRotation.y * -1, rightMiddleFinger1.transform.localRotation.z, rightMiddleFinger1.transform.localRotation.w);
                }
            }

            if (rightMiddleFinger2 != null && leftMiddleFinger2 != null)
            {
                rightMiddleFinger2.transform.localRotation = leftMiddleFinger2Rotation;
                if (this.mirrorRightMiddleFinger2XY == false)
                {
                    rightMiddleFinger2.transform.localRotation = new Quaternion(rightMiddleFinger2.transform.localRotation.x, rightMiddleFinger2.transform.localRotation.y * -1, rightMiddleFinger2.transform.localRotation.z * -1, rightMiddleFinger2.transform.localRotation.w);
                }
                else
                {
                    rightMiddleFinger2.transform.localRotation = new Quaternion(rightMiddleFinger2.transform.localRotation.x * -1, rightMiddleFinger2.transform.localRotation.y * -1, rightMiddleFinger2.transform.localRotation.z, rightMiddleFinger2.transform.localRotation.w);
                }
            }

            // Reverse middle finger exchange. Its condition matches the forward one, so either
            // both partners are written or neither is.
            if (leftMiddleFinger1 != null && rightMiddleFinger1 != null)
            {
                leftMiddleFinger1.transform.localRotation = rightMiddleFinger1Rotation;
                if (this.mirrorLeftMiddleFinger1XY == false)
                {
                    leftMiddleFinger1.transform.localRotation = new Quaternion(leftMiddleFinger1.transform.localRotation.x, leftMiddleFinger1.transform.localRotation.y * -1, leftMiddleFinger1.transform.localRotation.z * -1, leftMiddleFinger1.transform.localRotation.w);
                }
                else
                {
                    leftMiddleFinger1.transform.localRotation = new Quaternion(leftMiddleFinger1.transform.localRotation.x * -1, leftMiddleFinger1.transform.localRotation.y * -1, leftMiddleFinger1.transform.localRotation.z, leftMiddleFinger1.transform.localRotation.w);
                }
            }

            if (leftMiddleFinger2 != null && rightMiddleFinger2 != null)
            {
                leftMiddleFinger2.transform.localRotation = rightMiddleFinger2Rotation;
                if (this.mirrorLeftMiddleFinger2XY == false)
                {
                    leftMiddleFinger2.transform.localRotation = new Quaternion(leftMiddleFinger2.transform.localRotation.x, leftMiddleFinger2.transform.localRotation.y * -1, leftMiddleFinger2.transform.localRotation.z * -1, leftMiddleFinger2.transform.localRotation.w);
                }
                else
                {
                    leftMiddleFinger2.transform.localRotation = new Quaternion(leftMiddleFinger2.transform.localRotation.x * -1, leftMiddleFinger2.transform.localRotation.y * -1, leftMiddleFinger2.transform.localRotation.z, leftMiddleFinger2.transform.localRotation.w);
                }
            }

            // Ring finger exchange, right side receiving the left side's stored values.
            if (rightRingFinger1 != null && leftRingFinger1 != null)
            {
                rightRingFinger1.transform.localRotation = leftRingFinger1Rotation;
                if (this.mirrorRightRingFinger1XY == false)
                {
                    rightRingFinger1.transform.localRotation = new Quaternion(rightRingFinger1.transform.localRotation.x, rightRingFinger1.transform.localRotation.y * -1, rightRingFinger1.transform.localRotation.z * -1, rightRingFinger1.transform.localRotation.w);
                }
                else
                {
                    rightRingFinger1.transform.localRotation = new Quaternion(rightRingFinger1.transform.localRotation.x * -1, rightRingFinger1.transform.localRotation.y * -1, rightRingFinger1.transform.localRotation.z, rightRingFinger1.transform.localRotation.w);
                }
            }

            if (rightRingFinger2 != null && leftRingFinger2 != null)
            {
                rightRingFinger2.transform.localRotation = leftRingFinger2Rotation;
                if (this.mirrorRightRingFinger2XY == false)
                {
                    rightRingFinger2.transform.localRotation = new Quaternion(rightRingFinger2.transform.localRotation.x, rightRingFinger2.transform.localRotation.y * -1, rightRingFinger2.transform.localRotation.z * -1, rightRingFinger2.transform.localRotation.w);
                }
                else
                {
                    rightRingFinger2.transform.localRotation = new Quaternion(rightRingFinger2.transform.localRotation.x * -1, rightRingFinger2.transform.localRotation.y * -1, rightRingFinger2.transform.localRotation.z, rightRingFinger2.transform.localRotation.w);
                }
            }

            // Ring fingers in reverse; the stored value from before the swap keeps this a true
            // exchange.
            if (leftRingFinger1 != null && rightRingFinger1 != null)
            {
                leftRingFinger1.transform.localRotation = rightRingFinger1Rotation;
                if (this.mirrorLeftRingFinger1XY == false)
                {
                    leftRingFinger1.transform.localRotation = new Quaternion(leftRingFinger1.transform.localRotation.x, leftRingFinger1.transform.localRotation.y * -1, leftRingFinger1.transform.localRotation.z * -1, leftRingFinger1.transform.localRotation.w);
                }
                else
                {
                    leftRingFinger1.transform.localRotation = new Quaternion(leftRingFinger1.transform.localRotation.x * -1, leftRingFinger1.transform.localRotation.y * -1, leftRingFinger1.transform.localRotation.z, leftRingFinger1.transform.localRotation.w);
                }
            }

            if (leftRingFinger2 != null && rightRingFinger2 != null)
            {
                leftRingFinger2.transform.localRotation = rightRingFinger2Rotation;
                if (this.mirrorLeftRingFinger2XY == false)
                {
                    leftRingFinger2.transform.localRotation = new Quaternion(leftRingFinger2.transform.localRotation.x, leftRingFinger2.transform.localRotation.y * -1, leftRingFinger2.transform.localRotation.z * -1, leftRingFinger2.transform.localRotation.w);
                }
                else
                {
                    leftRingFinger2.transform.localRotation = new Quaternion(leftRingFinger2.transform.localRotation.x * -1, leftRingFinger2.transform.localRotation.y * -1, leftRingFinger2.transform.localRotation.z, leftRingFinger2.transform.localRotation.w);
                }
            }

            // Pinky exchange, the last of the fingers on the right-hand side.
            if (rightPinkyFinger1 != null && leftPinkyFinger1 != null)
            {
                rightPinkyFinger1.transform.localRotation = leftPinkyFinger1Rotation;
                if (this.mirrorRightPinkyFinger1XY == false)
                {
                    rightPinkyFinger1.transform.localRotation = new Quaternion(rightPinkyFinger1.transform.localRotation.x, rightPinkyFinger1.transform.localRotation.y * -1, rightPinkyFinger1.transform.localRotation.z * -1, rightPinkyFinger1.transform.localRotation.w);
                }
                else
                {
                    rightPinkyFinger1.transform.localRotation = new Quaternion(rightPinkyFinger1.transform.localRotation.x * -1, rightPinkyFinger1.transform.localRotation.y * -1, rightPinkyFinger1.transform.localRotation.z, rightPinkyFinger1.transform.localRotation.w);
                }
            }

            if (rightPinkyFinger2 != null && leftPinkyFinger2 != null)
            {
                rightPinkyFinger2.transform.localRotation = leftPinkyFinger2Rotation;
                if (this.mirrorRightPinkyFinger2XY == false)
                {
                    rightPinkyFinger2.transform.localRotation = new Quaternion(rightPinkyFinger2.transform.localRotation.x, rightPinkyFinger2.transform.localRotation.y * -1, rightPinkyFinger2.transform.localRotation.z * -1, rightPinkyFinger2.transform.localRotation.w);
                }
                else
                {
                    rightPinkyFinger2.transform.localRotation = new Quaternion(rightPinkyFinger2.transform.localRotation.x * -1, rightPinkyFinger2.transform.localRotation.y * -1, rightPinkyFinger2.transform.localRotation.z, rightPinkyFinger2.transform.localRotation.w);
                }
            }

            // Left pinkies take the right pinkies' stored rotations, reflected by each left
            // pinky's own flag.
            if (leftPinkyFinger1 != null && rightPinkyFinger1 != null)
            {
                leftPinkyFinger1.transform.localRotation = rightPinkyFinger1Rotation;
                if (this.mirrorLeftPinkyFinger1XY == false)
                {
                    leftPinkyFinger1.transform.localRotation = new Quaternion(leftPinkyFinger1.transform.localRotation.x, leftPinkyFinger1.transform.localRotation.y * -1, leftPinkyFinger1.transform.localRotation.z * -1, leftPinkyFinger1.transform.localRotation.w);
                }
                else
                {
                    leftPinkyFinger1.transform.localRotation = new Quaternion(leftPinkyFinger1.transform.localRotation.x * -1, leftPinkyFinger1.transform.localRotation.y * -1, leftPinkyFinger1.transform.localRotation.z, leftPinkyFinger1.transform.localRotation.w);
                }
            }

            if (leftPinkyFinger2 != null && rightPinkyFinger2 != null)
            {
                leftPinkyFinger2.transform.localRotation = rightPinkyFinger2Rotation;
                if (this.mirrorLeftPinkyFinger2XY == false)
                {
                    leftPinkyFinger2.transform.localRotation = new Quaternion(leftPinkyFinger2.transform.localRotation.x, leftPinkyFinger2.transform.localRotation.y * -1, leftPinkyFinger2.transform.localRotation.z * -1, leftPinkyFinger2.transform.localRotation.w);
                }
                else
                {
                    leftPinkyFinger2.transform.localRotation = new Quaternion(leftPinkyFinger2.transform.localRotation.x * -1, leftPinkyFinger2.transform.localRotation.y * -1, leftPinkyFinger2.transform.localRotation.z, leftPinkyFinger2.transform.localRotation.w);
                }
            }


            // Leg exchange follows. The thigh's own offsets never reach the thigh: leftThigh's
            // offsets shape rightThigh, and rightThigh's shape leftThigh.
            if (rightThigh != null && leftThigh != null)
            {
                rightThigh.transform.localRotation = leftThighRotation;
                if (this.mirrorRightThighXY == false)
                {
                    rightThigh.transform.localRotation = new Quaternion(rightThigh.transform.localRotation.x, rightThigh.transform.localRotation.y * -1, rightThigh.transform.localRotation.z * -1, rightThigh.transform.localRotation.w);
                }
                else
                {
                    rightThigh.transform.localRotation = new Quaternion(rightThigh.transform.localRotation.x * -1, rightThigh.transform.localRotation.y * -1, rightThigh.transform.localRotation.z, rightThigh.transform.localRotation.w);
                }
            }

            // Shin exchange, right side first, reading leftShinRotation from the capture pass.
            if (rightShin != null && leftShin != null)
            {
                rightShin.transform.localRotation = leftShinRotation;
                if (this.mirrorRightShinXY == false)
                {
                    rightShin.transform.localRotation = new Quaternion(rightShin.transform.localRotation.x, rightShin.transform.localRotation.y * -1, rightShin.transform.localRotation.z * -1, rightShin.transform.localRotation.w);
                }
                else
                {
                    rightShin.transform.localRotation = new Quaternion(rightShin.transform.localRotation.x * -1, rightShin.transform.localRotation.y * -1, rightShin.transform.localRotation.z, rightShin.transform.localRotation.w);
                }
            }

            // For example, a foot stored as 20 degrees around local X, (0.174, 0, 0, 0.985),
            // passes to the other foot unchanged when the receiving flag is false, and as (-0.174,
            // 0, 0, 0.985) when it is true.
            if (rightFoot != null && leftFoot != null)
            {
                rightFoot.transform.localRotation = leftFootRotation;
                if (this.mirrorRightFootXY == false)
                {
                    rightFoot.transform.localRotation = new Quaternion(rightFoot.transform.localRotation.x, rightFoot.transform.localRotation.y * -1, rightFoot.transform.localRotation.z * -1, rightFoot.transform.localRotation.w);
                }
                else
                {
                    rightFoot.transform.localRotation = new Quaternion(rightFoot.transform.localRotation.x * -1, rightFoot.transform.localRotation.y * -1, rightFoot.transform.localRotation.z, rightFoot.transform.localRotation.w);
                }
            }

            // Toe exchange. A toe whose partner was not found is skipped in both directions.
            if (rightToe != null && leftToe != null)
            {
                rightToe.transform.localRotation = leftToeRotation;
                if (this.mirrorRightToeXY == false)
                {
                    rightToe.transform.localRotation = new Quaternion(rightToe.transform.localRotation.x, rightToe.transform.localRotation.y * -1, rightToe.transform.localRotation.z * -1, rightToe.transform.localRotation.w);
                }
                else
                {
                    rightToe.transform.localRotation = new Quaternion(rightToe.transform.localRotation.x * -1, rightToe.transform.localRotation.y * -1, rightToe.transform.localRotation.z, rightToe.transform.localRotation.w);
                }
            }

            // Toe-end exchange ends the right-side writes; every left-side write below still reads
            // values stored before any of these.
            if (rightToeEnd != null && leftToeEnd != null)
            {
                rightToeEnd.transform.localRotation = leftToeEndRotation;
                if (this.mirrorRightToeEndXY == false)
                {
                    rightToeEnd.transform.localRotation = new Quaternion(rightToeEnd.transform.localRotation.x, rightToeEnd.transform.localRotation.y * -1, rightToeEnd.transform.localRotation.z * -1, rightToeEnd.transform.localRotation.w);
                }
                else
                {
                    rightToeEnd.transform.localRotation = new Quaternion(rightToeEnd.transform.localRotation.x * -1, rightToeEnd.transform.localRotation.y * -1, rightToeEnd.transform.localRotation.z, rightToeEnd.transform.localRotation.w);
                }
            }

            // The left side receives from the right side here. These writes come after every
            // right-side write, but they read rightShoulderRotation rather than the transform, so
            // the result would be the same in either order.
            if (leftShoulder != null && rightShoulder != null)
            {
                leftShoulder.transform.localRotation = rightShoulderRotation;
                if (this.mirrorLeftShoulderXY == false)
                {
                    leftShoulder.transform.localRotation = new Quaternion(leftShoulder.transform.localRotation.x, leftShoulder.transform.localRotation.y * -1, leftShoulder.transform.localRotation.z * -1, leftShoulder.transform.localRotation.w);
                }
                else
                {
                    leftShoulder.transform.localRotation = new Quaternion(leftShoulder.transform.localRotation.x * -1, leftShoulder.transform.localRotation.y * -1, leftShoulder.transform.localRotation.z, leftShoulder.transform.localRotation.w);
                }
            }

            // leftArm takes rightArm's stored rotation; its offsets came from the rightArm offset
            // fields during capture.
            if (leftArm != null && rightArm != null)
            {
                leftArm.transform.localRotation = rightArmRotation;
                if (this.mirrorLeftArmXY == false)
                {
                    leftArm.transform.localRotation = new Quaternion(leftArm.transform.localRotation.x, leftArm.transform.localRotation.y * -1, leftArm.transform.localRotation.z * -1, leftArm.transform.localRotation.w);
                }
                else
                {
                    leftArm.transform.localRotation = new Quaternion(leftArm.transform.localRotation.x * -1, leftArm.transform.localRotation.y * -1, leftArm.transform.localRotation.z, leftArm.transform.localRotation.w);
                }
            }

            // Forearm in reverse, reflected by the left forearm's own flag.
            if (leftForeArm != null && rightForeArm != null)
            {
                leftForeArm.transform.localRotation = rightForeArmRotation;
                if (this.mirrorLeftForearmXY == false)
                {
                    leftForeArm.transform.localRotation = new Quaternion(leftForeArm.transform.localRotation.x, leftForeArm.transform.localRotation.y * -1, leftForeArm.transform.localRotation.z * -1, leftForeArm.transform.localRotation.w);
                }
                else
                {
                    leftForeArm.transform.localRotation = new Quaternion(leftForeArm.transform.localRotation.x * -1, leftForeArm.transform.localRotation.y * -1, leftForeArm.transform.localRotation.z, leftForeArm.transform.localRotation.w);
                }
            }

            // Left hand takes the right hand's stored pose, completing the arm swap.
            if (leftHand != null && rightHand != null)
            {
                leftHand.transform.localRotation = rightHandRotation;
                if (this.mirrorLeftHandXY == false)
                {
                    leftHand.transform.localRotation = new Quaternion(leftHand.transform.localRotation.x, leftHand.transform.localRotation.y * -1, leftHand.transform.localRotation.z * -1, leftHand.transform.localRotation.w);
                }
                else
                {
                    leftHand.transform.localRotation = new Quaternion(leftHand.transform.localRotation.x * -1, leftHand.transform.localRotation.y * -1, leftHand.transform.localRotation.z, leftHand.transform.localRotation.w);
                }
            }

            // Thigh in reverse. If rightThigh was not found, leftThigh is skipped here just as
            // rightThigh was skipped above.
            if (leftThigh != null && rightThigh != null)
            {
                leftThigh.transform.localRotation = rightThighRotation;
                if (this.mirrorLeftThighXY == false)
                {
                    leftThigh.transform.localRotation = new Quaternion(leftThigh.transform.localRotation.x, leftThigh.transform.localRotation.y * -1, leftThigh.transform.localRotation.z * -1, leftThigh.transform.localRotation.w);
                }
                else
                {
                    leftThigh.transform.localRotation = new Quaternion(leftThigh.transform.localRotation.x * -1, leftThigh.transform.localRotation.y * -1, leftThigh.transform.localRotation.z, leftThigh.transform.localRotation.w);
                }
            }

            // Shin in reverse, from rightShinRotation.
            if (leftShin != null && rightShin != null)
            {
                leftShin.transform.localRotation = rightShinRotation;
                if (this.mirrorLeftShinXY == false)
                {
                    leftShin.transform.localRotation = new Quaternion(leftShin.transform.localRotation.x, leftShin.transform.localRotation.y * -1, leftShin.transform.localRotation.z * -1, leftShin.transform.localRotation.w);
                }
                else
                {
                    leftShin.transform.localRotation = new Quaternion(leftShin.transform.localRotation.x * -1, leftShin.transform.localRotation.y * -1, leftShin.transform.localRotation.z, leftShin.transform.localRotation.w);
                }
            }

            // Left foot takes the right foot's stored rotation, reflected by mirrorLeftFootXY.
            if (leftFoot != null && rightFoot != null)
            {
                leftFoot.transform.localRotation = rightFootRotation;
                if (this.mirrorLeftFootXY == false)
                {
                    leftFoot.transform.localRotation = new Quaternion(leftFoot.transform.localRotation.x, leftFoot.transform.localRotation.y * -1, leftFoot.transform.localRotation.z * -1, leftFoot.transform.localRotation.w);
                }
                else
                {
                    leftFoot.transform.localRotation = new Quaternion(leftFoot.transform.localRotation.x * -1, leftFoot.transform.localRotation.y * -1, leftFoot.transform.localRotation.z, leftFoot.transform.localRotation.w);
                }
            }

            // Toe in reverse, using the value stored before rightToe was written.
            if (leftToe != null && rightToe != null)
            {
                leftToe.transform.localRotation = rightToeRotation;
                if (this.mirrorLeftToeXY == false)
                {
                    leftToe.transform.localRotation = new Quaternion(leftToe.transform.localRotation.x, leftToe.transform.localRotation.y * -1, leftToe.transform.localRotation.z * -1, leftToe.transform.localRotation.w);
                }
                else
                {
                    leftToe.transform.localRotation = new Quaternion(leftToe.transform.localRotation.x * -1, leftToe.transform.localRotation.y * -1, leftToe.transform.localRotation.z, leftToe.transform.localRotation.w);
                }
            }

            // Last write of the frame. If nothing else sets the bones before the next LateUpdate,
            // the next capture starts from these reflected poses.
            if (leftToeEnd != null && rightToeEnd != null)
            {
                leftToeEnd.transform.localRotation = rightToeEndRotation;
                if (this.mirrorLeftToeEndXY == false)
                {
                    leftToeEnd.transform.localRotation = new Quaternion(leftToeEnd.transform.localRotation.x, leftToeEnd.transform.localRotation.y * -1, leftToeEnd.transform.localRotation.z * -1, leftToeEnd.transform.localRotation.w);
                }
                else
                {
                    leftToeEnd.transform.localRotation = new Quaternion(leftToeEnd.transform.localRotation.x * -1, leftToeEnd.transform.localRotation.y * -1, leftToeEnd.transform.localRotation.z, leftToeEnd.transform.localRotation.w);
                }
            }
        }
        #endregion
    }
}

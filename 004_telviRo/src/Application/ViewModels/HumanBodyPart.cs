namespace telviRo.Application.ViewModels
{
   using System;

   /// <summary>
   /// Human Body Part.
   /// </summary>
   public enum HumanBodyPart
   {
      /// <summary>
      /// None
      /// </summary>
      None,
      /// <summary>
      /// Skin
      /// </summary>
      Skin,
      /// <summary>
      /// Head
      /// </summary>
      Head,
      /// <summary>
      /// Face
      /// </summary>
      Face,
      /// <summary>
      /// Neck
      /// </summary>
      Neck,
      /// <summary>
      /// Chest
      /// </summary>
      Chest,
      /// <summary>
      /// Heart
      /// </summary>
      Heart,
      /// <summary>
      /// Abdomen
      /// </summary>
      Abdomen,
      /// <summary>
      /// Pelvic
      /// </summary>
      Pelvic,
      /// <summary>
      /// Back / Spine
      /// </summary>
      BackSpine,
      /// <summary>
      /// Extremities
      /// </summary>
      Extremities,
      /// <summary>
      /// Eye
      /// </summary>
      Eye,
      /// <summary>
      /// Mental Status
      /// </summary>
      MentalStatus,
      /// <summary>
      /// Neurological
      /// </summary>
      Neurological,
      /// <summary>
      /// Periumbilical
      /// </summary>
      Periumbilical,
      /// <summary>
      /// Left Upper Quadrant
      /// </summary>
      LeftUpperQuadrant,
      /// <summary>
      /// Right Upper Quadrant
      /// </summary>
      RightUpperQuadrant,
      /// <summary>
      /// Left Lower Quadrant
      /// </summary>
      LeftLowerQuadrant,
      /// <summary>
      /// Right Lower Quadrant
      /// </summary>
      RightLowerQuadrant,
      /// <summary>
      /// Generalized __
      /// </summary>
      Generalized,
      /// <summary>
      /// Left Cervical
      /// </summary>
      CervicalLeft,
      /// <summary>
      /// Midline Cervical
      /// </summary>
      CervicalMidline,
      /// <summary>
      /// Right Cervical
      /// </summary>
      CervicalRight,
      /// <summary>
      /// Left Thoracic
      /// </summary>
      ThoracicLeft,
      /// <summary>
      /// Midline Thoracic
      /// </summary>
      ThoracicMidline,
      /// <summary>
      /// Right Thoracic
      /// </summary>
      ThoracicRight,
      /// <summary>
      /// Left Lumbar
      /// </summary>
      LumbarLeft,
      /// <summary>
      /// Midline Lumbar
      /// </summary>
      LumbarMidline,
      /// <summary>
      /// Right Lumbar
      /// </summary>
      LumbarRight,
      /// <summary>
      /// Left Sacral
      /// </summary>
      SacralLeft,
      /// <summary>
      /// Midline Sacral
      /// </summary>
      SacralMidline,
      /// <summary>
      /// Right Sacral
      /// </summary>
      SacralRight,
      /// <summary>
      /// Right ___
      /// </summary>
      Right,
      /// <summary>
      /// Left ___
      /// </summary>
      Left,
      /// <summary>
      /// Bilateral ___
      /// </summary>
      Bilateral,
      /// <summary>
      /// Ankle Left
      /// </summary>
      AnkleLeft,
      /// <summary>
      /// Ankle Right
      /// </summary>
      AnkleRight,
      /// <summary>
      /// Left Upper Arm
      /// </summary>
      LeftUpperArm,
      /// <summary>
      /// Right Upper Arm
      /// </summary>
      RightUpperArm,
      /// <summary>
      /// Left Elbow
      /// </summary>
      LeftElbow,
      /// <summary>
      /// Right Elbow
      /// </summary>
      RightElbow,
      /// <summary>
      /// 2ND- Index Finger Left
      /// </summary>
      Finger2NDIndexLeft,
      /// <summary>
      /// 2ND- Index Finger Right
      /// </summary>
      Finger2NDIndexRight,
      /// <summary>
      /// 3RD- Middle Finger Left
      /// </summary>
      Finger3RDMiddleLeft,
      /// <summary>
      /// 3RD- Middle Finger Right
      /// </summary>
      Finger3RDMiddleRight,
      /// <summary>
      /// 4TH- Ring Finger Left
      /// </summary>
      Finger4THRingLeft,
      /// <summary>
      /// 4TH- Ring Finger Right
      /// </summary>
      Finger4THRingRight,
      /// <summary>
      /// 5TH- Smallest Finger Left
      /// </summary>
      Finger5THSmallestLeft,
      /// <summary>
      /// 5TH- Smallest Finger Right
      /// </summary>
      Finger5THSmallestRight,
      /// <summary>
      /// Left Dorsal Foot
      /// </summary>
      LeftDorsalFoot,
      /// <summary>
      /// Right Dorsal Foot
      /// </summary>
      RightDorsalFoot,
      /// <summary>
      /// Left Planter Foot
      /// </summary>
      LeftPlanterFoot,
      /// <summary>
      /// Right Planter Foot
      /// </summary>
      RightPlanterFoot,
      /// <summary>
      /// Left Forearm
      /// </summary>
      LeftForearm,
      /// <summary>
      /// Right Forearm
      /// </summary>
      RightForearm,
      /// <summary>
      /// Left Dorsal Hand
      /// </summary>
      LeftDorsalHand,
      /// <summary>
      /// Right Dorsal Hand
      /// </summary>
      RightDorsalHand,
      /// <summary>
      /// Left Palm Hand
      /// </summary>
      LeftPalmHand,
      /// <summary>
      /// Right Palm Hand
      /// </summary>
      RightPalmHand,
      /// <summary>
      /// Left Hip
      /// </summary>
      LeftHip,
      /// <summary>
      /// Right Hip
      /// </summary>
      RightHip,
      /// <summary>
      /// Left KNEE
      /// </summary>
      LeftKnee,
      /// <summary>
      /// Right KNEE
      /// </summary>
      RightKnee,
      /// <summary>
      /// Left Lower Leg
      /// </summary>
      LeftLowerLeg,
      /// <summary>
      /// Right Lower Leg
      /// </summary>
      RightLowerLeg,
      /// <summary>
      /// Left Upper Leg
      /// </summary>
      LeftUpperLeg,
      /// <summary>
      /// Right Upper Leg
      /// </summary>
      RightUpperLeg,
      /// <summary>
      /// Left Shoulder
      /// </summary>
      LeftShoulder,
      /// <summary>
      /// Right Shoulder
      /// </summary>
      RightShoulder,
      /// <summary>
      /// Left Thumb
      /// </summary>
      LeftThumb,
      /// <summary>
      /// Right Thumb
      /// </summary>
      RightThumb,
      /// <summary>
      /// Left 1ST TOE- Big
      /// </summary>
      Left1STToeBig,
      /// <summary>
      /// Right 1ST TOE- Big
      /// </summary>
      Right1STToeBig,
      /// <summary>
      /// Left 2ND Toe
      /// </summary>
      Left2NDToe,
      /// <summary>
      /// Right 2ND Toe
      /// </summary>
      Right2NDToe,
      /// <summary>
      /// Left 3RD Toe
      /// </summary>
      Left3RDToe,
      /// <summary>
      /// Right 3RD Toe
      /// </summary>
      Right3RDToe,
      /// <summary>
      /// Left 4TH Toe
      /// </summary>
      Left4THToe,
      /// <summary>
      /// Right 4TH Toe
      /// </summary>
      Right4THToe,
      /// <summary>
      /// Left 5TH Toe- Smallest
      /// </summary>
      Left5THToeSmallest,
      /// <summary>
      /// Right 5TH Toe- Smallest
      /// </summary>
      Right5THToeSmallest,
      /// <summary>
      /// Left Wrist
      /// </summary>
      LeftWrist,
      /// <summary>
      /// Right Wrist
      /// </summary>
      RightWrist,
      /// <summary>
      /// Genitalia
      /// </summary>
      Genitalia,
      /// <summary>
      /// Generalized Back
      /// </summary>
      GeneralizedBack,
      /// <summary>
      /// Whole Body
      /// </summary>
      WholeBody
   }
}

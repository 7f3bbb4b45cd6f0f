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
      WholeBody,
      /// <summary>
      /// Boy Body
      /// </summary>
      Boy_Body,
      /// <summary>
      /// Boy Head C 1
      /// </summary>
      Boy_Head_C_1,
      /// <summary>
      /// Boy V 1
      /// </summary>
      Boy_V_1,
      /// <summary>
      /// Boy V 2
      /// </summary>
      Boy_V_2,
      /// <summary>
      /// Boy V 3
      /// </summary>
      Boy_V_3,
      /// <summary>
      /// Boy Shoulder J 5
      /// </summary>
      Boy_Shoulder_J_5,
      /// <summary>
      /// Boy R 13
      /// </summary>
      Boy_R_13,
      /// <summary>
      /// Boy R 14
      /// </summary>
      Boy_R_14,
      /// <summary>
      /// Boy R 8
      /// </summary>
      Boy_R_8,
      /// <summary>
      /// Boy R 1
      /// </summary>
      Boy_R_1,
      /// <summary>
      /// Boy J 17
      /// </summary>
      Boy_J_17,
      /// <summary>
      /// Boy J 1
      /// </summary>
      Boy_J_1,
      /// <summary>
      /// Boy J 7
      /// </summary>
      Boy_J_7,
      /// <summary>
      /// Boy J 6
      /// </summary>
      Boy_J_6,
      /// <summary>
      /// Boy J 11
      /// </summary>
      Boy_J_11,
      /// <summary>
      /// Boy J 10
      /// </summary>
      Boy_J_10,
      /// <summary>
      /// Boy J 9
      /// </summary>
      Boy_J_9,
      /// <summary>
      /// Boy J 8
      /// </summary>
      Boy_J_8,
      /// <summary>
      /// Boy J 13
      /// </summary>
      Boy_J_13,
      /// <summary>
      /// Boy J 12
      /// </summary>
      Boy_J_12,
      /// <summary>
      /// Boy R 5
      /// </summary>
      Boy_R_5,
      /// <summary>
      /// Boy R 6
      /// </summary>
      Boy_R_6,
      /// <summary>
      /// Boy J 3
      /// </summary>
      Boy_J_3,
      /// <summary>
      /// Boy J 2
      /// </summary>
      Boy_J_2,
      /// <summary>
      /// Boy V 5
      /// </summary>
      Boy_V_5,
      /// <summary>
      /// Boy Head J 7
      /// </summary>
      Boy_Head_J_7,
      /// <summary>
      /// Boy Head J 6
      /// </summary>
      Boy_Head_J_6,
      /// <summary>
      /// Boy Head J 5
      /// </summary>
      Boy_Head_J_5,
      /// <summary>
      /// Boy Head J 4
      /// </summary>
      Boy_Head_J_4,
      /// <summary>
      /// Boy Head C 1 T
      /// </summary>
      Boy_Head_C_1_T,
      /// <summary>
      /// Boy Head J 1
      /// </summary>
      Boy_Head_J_1,
      /// <summary>
      /// Boy Head J 2
      /// </summary>
      Boy_Head_J_2,
      /// <summary>
      /// Boy Head J 3
      /// </summary>
      Boy_Head_J_3,
      /// <summary>
      /// Boy Head J 8
      /// </summary>
      Boy_Head_J_8,
      /// <summary>
      /// Boy Head C 1 T 11
      /// </summary>
      Boy_Head_C_1_T_11,
      /// <summary>
      /// Boy Head C 1 T 8
      /// </summary>
      Boy_Head_C_1_T_8,
      /// <summary>
      /// Boy Head C 1 T 6
      /// </summary>
      Boy_Head_C_1_T_6,
      /// <summary>
      /// Boy Head C 1 T 4
      /// </summary>
      Boy_Head_C_1_T_4,
      /// <summary>
      /// Boy Head C 1 T 2
      /// </summary>
      Boy_Head_C_1_T_2,
      /// <summary>
      /// Boy Head C 1 T 14
      /// </summary>
      Boy_Head_C_1_T_14,
      /// <summary>
      /// Boy Head C 1 T 7
      /// </summary>
      Boy_Head_C_1_T_7,
      /// <summary>
      /// Boy Head C 1 T 5
      /// </summary>
      Boy_Head_C_1_T_5,
      /// <summary>
      /// Boy Head C 1 T 3
      /// </summary>
      Boy_Head_C_1_T_3,
      /// <summary>
      /// Boy Head C 1 T 1
      /// </summary>
      Boy_Head_C_1_T_1,
      /// <summary>
      /// Boy Head C 1 T 15
      /// </summary>
      Boy_Head_C_1_T_15,
      /// <summary>
      /// Boy Head C 1 T 10
      /// </summary>
      Boy_Head_C_1_T_10,
      /// <summary>
      /// Boy Head C 1 T 9
      /// </summary>
      Boy_Head_C_1_T_9,
      /// <summary>
      /// Boy V 4
      /// </summary>
      Boy_V_4,
      /// <summary>
      /// Boy V 6
      /// </summary>
      Boy_V_6,
      /// <summary>
      /// Boy R 1 Back
      /// </summary>
      Boy_R_1_Back,
      /// <summary>
      /// Boy R 2
      /// </summary>
      Boy_R_2,
      /// <summary>
      /// Boy R 11
      /// </summary>
      Boy_R_11,
      /// <summary>
      /// Boy R 12
      /// </summary>
      Boy_R_12,
      /// <summary>
      /// Boy R 9
      /// </summary>
      Boy_R_9,
      /// <summary>
      /// Boy R 7
      /// </summary>
      Boy_R_7,
      /// <summary>
      /// Boy V 2 Back
      /// </summary>
      Boy_V_2_Back,
      /// <summary>
      /// Boy V 1 Back
      /// </summary>
      Boy_V_1_Back,
      /// <summary>
      /// Female Head
      /// </summary>
      FemaleHead,
      /// <summary>
      /// Female Neck
      /// </summary>
      FemaleNeck,
      /// <summary>
      /// Female Chest
      /// </summary>
      FemaleChest,
      /// <summary>
      /// Female Hip
      /// </summary>
      FemaleHip,
      /// <summary>
      /// Female Crotch
      /// </summary>
      FemaleCrotch,
      /// <summary>
      /// Female Stomach
      /// </summary>
      FemaleStomach,
      /// <summary>
      /// Female Left Feet Top
      /// </summary>
      FemaleLeftFeetTop,
      /// <summary>
      /// Female Right Feet Top
      /// </summary>
      FemaleRightFeetTop,
      /// <summary>
      /// Female Left Arm
      /// </summary>
      FemaleLeftArm,
      /// <summary>
      /// Female Right Arm
      /// </summary>
      FemaleRightArm,
      /// <summary>
      /// Female Left Scapula
      /// </summary>
      FemaleLeftScapula,
      /// <summary>
      /// Female Right Scapula
      /// </summary>
      FemaleRightScapula,
      /// <summary>
      /// Female Left Buttock
      /// </summary>
      FemaleLeftButtock,
      /// <summary>
      /// Female Right Buttock
      /// </summary>
      FemaleRightButtock,
      /// <summary>
      /// Female Left Thigh
      /// </summary>
      FemaleLeftThigh,
      /// <summary>
      /// Female Right Thigh
      /// </summary>
      FemaleRightThigh,
      /// <summary>
      /// Female Left Upper Back
      /// </summary>
      FemaleLeftUpperBack,
      /// <summary>
      /// Female Right Upper Back
      /// </summary>
      FemaleRightUpperBack,
      /// <summary>
      /// Female Left Foot Bottom
      /// </summary>
      FemaleLeftFootBottom,
      /// <summary>
      /// Female Right Foot Bottom
      /// </summary>
      FemaleRightFootBottom,
      /// <summary>
      /// Female Left Flank
      /// </summary>
      FemaleLeftFlank,
      /// <summary>
      /// Female Right Flank
      /// </summary>
      FemaleRightFlank,
      /// <summary>
      /// Female Left Feet Bottom
      /// </summary>
      FemaleLeftFeetBottom,
      /// <summary>
      /// Female Right Feet Bottom
      /// </summary>
      FemaleRightFeetBottom,
      /// <summary>
      /// Female Left Ear
      /// </summary>
      FemaleLeftEar,
      /// <summary>
      /// Female Left Shoulder1
      /// </summary>
      FemaleLeftShoulder1,
      /// <summary>
      /// Female Left Shoulder2
      /// </summary>
      FemaleLeftShoulder2,
      /// <summary>
      /// Female Left Shoulder3
      /// </summary>
      FemaleLeftShoulder3,
      /// <summary>
      /// Female Left Shoulder4
      /// </summary>
      FemaleLeftShoulder4,
      /// <summary>
      /// Female Left Shoulder5
      /// </summary>
      FemaleLeftShoulder5,
      /// <summary>
      /// Female Right Shoulder1
      /// </summary>
      FemaleRightShoulder1,
      /// <summary>
      /// Female Right Shoulder2
      /// </summary>
      FemaleRightShoulder2,
      /// <summary>
      /// Female Right Shoulder3
      /// </summary>
      FemaleRightShoulder3,
      /// <summary>
      /// Female Right Shoulder4
      /// </summary>
      FemaleRightShoulder4,
      /// <summary>
      /// Female Right Shoulder5
      /// </summary>
      FemaleRightShoulder5,
      /// <summary>
      /// Female Left Rib Anterior5
      /// </summary>
      FemaleLeftRibAnterior5,
      /// <summary>
      /// Female Left Rib Anterior4
      /// </summary>
      FemaleLeftRibAnterior4,
      /// <summary>
      /// Female Left Rib Anterior3
      /// </summary>
      FemaleLeftRibAnterior3,
      /// <summary>
      /// Female Left Rib Anterior2
      /// </summary>
      FemaleLeftRibAnterior2,
      /// <summary>
      /// Female Left Rib Anterior1
      /// </summary>
      FemaleLeftRibAnterior1,
      /// <summary>
      /// Female Right Rib Anterior5
      /// </summary>
      FemaleRightRibAnterior5,
      /// <summary>
      /// Female Right Rib Anterior4
      /// </summary>
      FemaleRightRibAnterior4,
      /// <summary>
      /// Female Right Rib Anterior3
      /// </summary>
      FemaleRightRibAnterior3,
      /// <summary>
      /// Female Right Rib Anterior2
      /// </summary>
      FemaleRightRibAnterior2,
      /// <summary>
      /// Female Right Rib Anterior1
      /// </summary>
      FemaleRightRibAnterior1,
      /// <summary>
      /// Female Left Lower Back
      /// </summary>
      FemaleLeftLowerBack,
      /// <summary>
      /// Female Right Lower Back
      /// </summary>
      FemaleRightLowerBack,
      /// <summary>
      /// Male Chest
      /// </summary>
      MaleChest,
      /// <summary>
      /// Male Back Thorax
      /// </summary>
      MaleBackThorax,
      /// <summary>
      /// Male Left Scapula
      /// </summary>
      MaleLeftScapula,
      /// <summary>
      /// Male Right Scapula
      /// </summary>
      MaleRightScapula,
      /// <summary>
      /// Male Left Upper Back
      /// </summary>
      MaleLeftUpperBack,
      /// <summary>
      /// Male Right Upper Back
      /// </summary>
      MaleRightUpperBack,
      /// <summary>
      /// Male Left Foot Bottom
      /// </summary>
      MaleLeftFootBottom,
      /// <summary>
      /// Male Right Foot Bottom
      /// </summary>
      MaleRightFootBottom,
      /// <summary>
      /// Male Right Shoulder
      /// </summary>
      MaleRightShoulder,
      /// <summary>
      /// Male Left Shoulder
      /// </summary>
      MaleLeftShoulder,
      /// <summary>
      /// Shoulder
      /// </summary>
      Shoulder,
      /// <summary>
      /// Hip
      /// </summary>
      Hip,
      /// <summary>
      /// Thigh
      /// </summary>
      Thigh,
      /// <summary>
      /// Elbow
      /// </summary>
      Elbow,
      /// <summary>
      /// Right Hand Wrist
      /// </summary>
      RightHandWrist,
      /// <summary>
      /// Left Hand Wrist
      /// </summary>
      LeftHandWrist,
      /// <summary>
      /// Right Arm
      /// </summary>
      RightArm,
      /// <summary>
      /// Left Arm
      /// </summary>
      LeftArm,
      /// <summary>
      /// Right Foot
      /// </summary>
      RightFoot,
      /// <summary>
      /// Left Foot
      /// </summary>
      LeftFoot,
      /// <summary>
      /// Right Shank
      /// </summary>
      RightShank,
      /// <summary>
      /// Left Shank
      /// </summary>
      LeftShank,
      /// <summary>
      /// Right Fingers
      /// </summary>
      RightFingers,
      /// <summary>
      /// Left Fingers
      /// </summary>
      LeftFingers,
      /// <summary>
      /// Right Calf
      /// </summary>
      RightCalf,
      /// <summary>
      /// Left Calf
      /// </summary>
      LeftCalf,
      /// <summary>
      /// Right Palm
      /// </summary>
      RightPalm,
      /// <summary>
      /// Left Palm
      /// </summary>
      LeftPalm,
      /// <summary>
      /// Collar
      /// </summary>
      Collar,
      /// <summary>
      /// Left Ear
      /// </summary>
      LeftEar,
      /// <summary>
      /// Left Cheek
      /// </summary>
      LeftCheek,
      /// <summary>
      /// Upper Lip
      /// </summary>
      UpperLip,
      /// <summary>
      /// Left Temple
      /// </summary>
      LeftTemple,
      /// <summary>
      /// Jaw
      /// </summary>
      Jaw,
      /// <summary>
      /// Right Ear
      /// </summary>
      RightEar,
      /// <summary>
      /// Right Cheek
      /// </summary>
      RightCheek,
      /// <summary>
      /// Lower Lip
      /// </summary>
      LowerLip,
      /// <summary>
      /// Right Temple
      /// </summary>
      RightTemple,
      /// <summary>
      /// Chin
      /// </summary>
      Chin,
      /// <summary>
      /// Right Heel
      /// </summary>
      RightHeel,
      /// <summary>
      /// Right Sole
      /// </summary>
      RightSole,
      /// <summary>
      /// Right Big Toe
      /// </summary>
      RightBigToe,
      /// <summary>
      /// Right Toe2
      /// </summary>
      RightToe2,
      /// <summary>
      /// Right Toe5
      /// </summary>
      RightToe5,
      /// <summary>
      /// Left Heel
      /// </summary>
      LeftHeel,
      /// <summary>
      /// Left Sole
      /// </summary>
      LeftSole,
      /// <summary>
      /// Left Big Toe
      /// </summary>
      LeftBigToe,
      /// <summary>
      /// Left Toe2
      /// </summary>
      LeftToe2,
      /// <summary>
      /// Left Toe5
      /// </summary>
      LeftToe5,
      /// <summary>
      /// Left Thigh
      /// </summary>
      LeftThigh,
      /// <summary>
      /// Right Thigh
      /// </summary>
      RightThigh,
      /// <summary>
      /// Back Hip
      /// </summary>
      BackHip,
      /// <summary>
      /// Back Torso
      /// </summary>
      BackTorso,
      /// <summary>
      /// Rib
      /// </summary>
      Rib,
      /// <summary>
      /// Left Armpit
      /// </summary>
      LeftArmpit,
      /// <summary>
      /// Right Armpit
      /// </summary>
      RightArmpit,
      /// <summary>
      /// Larynx
      /// </summary>
      Larynx,
      /// <summary>
      /// Trachea
      /// </summary>
      Trachea,
      /// <summary>
      /// Left Clavicle
      /// </summary>
      LeftClavicle,
      /// <summary>
      /// Right Clavicle
      /// </summary>
      RightClavicle,
      /// <summary>
      /// Hips
      /// </summary>
      Hips,
      /// <summary>
      /// Left Hand
      /// </summary>
      LeftHand,
      /// <summary>
      /// Right Hand
      /// </summary>
      RightHand,
      /// <summary>
      /// Both Ears
      /// </summary>
      BothEars,
      /// <summary>
      /// Left Fore Arm
      /// </summary>
      LeftForeArm,
      /// <summary>
      /// Right Fore Arm
      /// </summary>
      RightForeArm,
      /// <summary>
      /// Left Body Upper Arm
      /// </summary>
      LeftBodyUpperArm,
      /// <summary>
      /// Left Body Fore Arm
      /// </summary>
      LeftBodyForeArm,
      /// <summary>
      /// Right Body Upper Arm
      /// </summary>
      RightBodyUpperArm,
      /// <summary>
      /// Right Body Fore Arm
      /// </summary>
      RightBodyForeArm,
      /// <summary>
      /// Back
      /// </summary>
      Back,
      /// <summary>
      /// Arm Left
      /// </summary>
      ArmLeft,
      /// <summary>
      /// Arm Right
      /// </summary>
      ArmRight,
      /// <summary>
      /// Leg Left
      /// </summary>
      LegLeft,
      /// <summary>
      /// Leg Right
      /// </summary>
      LegRight,
      /// <summary>
      /// Groin
      /// </summary>
      Groin,
      /// <summary>
      /// Perineum
      /// </summary>
      Perineum,
      /// <summary>
      /// Genitals
      /// </summary>
      Genitals,
      /// <summary>
      /// Right Bicep
      /// </summary>
      RightBicep,
      /// <summary>
      /// Left Bicep
      /// </summary>
      LeftBicep,
      /// <summary>
      /// Right Distal Phalanx
      /// </summary>
      RightDistalPhalanx,
      /// <summary>
      /// Right Middle Phalanx
      /// </summary>
      RightMiddlePhalanx,
      /// <summary>
      /// Right Proximal Phalanx
      /// </summary>
      RightProximalPhalanx,
      /// <summary>
      /// Right Hamate
      /// </summary>
      RightHamate,
      /// <summary>
      /// Right Metacarpal
      /// </summary>
      RightMetacarpal,
      /// <summary>
      /// Left Distal Phalanx
      /// </summary>
      LeftDistalPhalanx,
      /// <summary>
      /// Left Middle Phalanx
      /// </summary>
      LeftMiddlePhalanx,
      /// <summary>
      /// Left Proximal Phalanx
      /// </summary>
      LeftProximalPhalanx,
      /// <summary>
      /// Left Hamate
      /// </summary>
      LeftHamate,
      /// <summary>
      /// Left Metacarpal
      /// </summary>
      LeftMetacarpal,
      /// <summary>
      /// Right Inferior Phalanx
      /// </summary>
      RightInferiorPhalanx,
      /// <summary>
      /// Right Medial Phalanx
      /// </summary>
      RightMedialPhalanx,
      /// <summary>
      /// Right Lateral Phalanx
      /// </summary>
      RightLateralPhalanx,
      /// <summary>
      /// Right Phalanx
      /// </summary>
      RightPhalanx,
      /// <summary>
      /// Right Metatarsal
      /// </summary>
      RightMetatarsal,
      /// <summary>
      /// Left Inferior Phalanx
      /// </summary>
      LeftInferiorPhalanx,
      /// <summary>
      /// Left Medial Phalanx
      /// </summary>
      LeftMedialPhalanx,
      /// <summary>
      /// Left Lateral Phalanx
      /// </summary>
      LeftLateralPhalanx,
      /// <summary>
      /// Left Phalanx
      /// </summary>
      LeftPhalanx,
      /// <summary>
      /// Left Metatarsal
      /// </summary>
      LeftMetatarsal,
      /// <summary>
      /// Shoulder Blade
      /// </summary>
      ShoulderBlade,
      /// <summary>
      /// Upper Back
      /// </summary>
      UpperBack,
      /// <summary>
      /// Left Tricep
      /// </summary>
      LeftTricep,
      /// <summary>
      /// Right Tricep
      /// </summary>
      RightTricep,
      /// <summary>
      /// Right Buttock
      /// </summary>
      RightButtock,
      /// <summary>
      /// Left Buttock
      /// </summary>
      LeftButtock
   }
}

// Stand-in for Revit's API (RevitAPI.dll): Autodesk.Revit.DB.Mechanical — ducts, flex ducts, their types,
// mechanical systems and system types, fittings (MechanicalFitting), spaces and zones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Autodesk.Revit.DB.Mechanical
{
    /// <summary>Values equal to the matching MEPSystemClassification members.</summary>
    public enum DuctSystemType { ReturnAir = 2 }

    /// <summary>A duct: a line with a round size (Diameter) or a rectangular/oval one (Width, Height), the shape
    /// coming from its duct type; two end connectors.</summary>
    public class Duct : MEPCurve
    {
        public Duct() { CategoryName = "OST_DuctCurves"; }

        internal override Domain CurveDomain { get { return Domain.DomainHvac; } }

        internal override ConnectorProfileType CurveShape
        {
            get
            {
                var type = DuctType;
                if (type?.ShapeValue != null) return type.ShapeValue.Value;
                // When the type is missing or names no shape, this stub guesses from the stored
                // sizes: any width or height gives Rectangular, otherwise Round. In Revit the
                // shape always comes from the duct type.
                return WidthValue != null || HeightValue != null ? ConnectorProfileType.Rectangular : ConnectorProfileType.Round;
            }
        }

        public DuctType DuctType
        {
            get { return Document?.GetElement(GetTypeId()) as DuctType; }
            set { ChangeTypeId(value.Id); }
        }

        public static Duct Create(Document document, ElementId systemTypeId, ElementId ductTypeId, ElementId levelId, XYZ startPoint, XYZ endPoint)
        {
            return NewCurve<Duct>(document, systemTypeId, ductTypeId, levelId, startPoint, endPoint, null, null);
        }

        public static Duct Create(Document document, ElementId ductTypeId, ElementId levelId, Connector startConnector, XYZ endPoint)
        {
            return NewCurve<Duct>(document, null, ductTypeId, levelId, startConnector.Origin, endPoint, startConnector, null);
        }

        public static Duct Create(Document document, ElementId ductTypeId, ElementId levelId, Connector startConnector, Connector endConnector)
        {
            return NewCurve<Duct>(document, null, ductTypeId, levelId, startConnector.Origin, endConnector.Origin, startConnector, endConnector);
        }

        internal override Parameter GetComputedParameter(BuiltInParameter parameterId)
        {
            bool round = CurveShape == ConnectorProfileType.Round;
            switch (parameterId)
            {
                case BuiltInParameter.RBS_CURVE_DIAMETER_PARAM:
                    return round ? SizeParameter(parameterId, "Diameter") : null;
                case BuiltInParameter.RBS_CURVE_WIDTH_PARAM:
                    return round ? null : SizeParameter(parameterId, "Width");
                case BuiltInParameter.RBS_CURVE_HEIGHT_PARAM:
                    return round ? null : SizeParameter(parameterId, "Height");
                case BuiltInParameter.RBS_EQUIVALENT_DIAMETER_PARAM:
                    return new Parameter(this, parameterId, StorageType.Double, () => round ? Diameter
                        : 1.30 * Math.Pow(Width * Height, 0.625) / Math.Pow(Width + Height, 0.25));
                case BuiltInParameter.RBS_DUCT_SLOPE:
                    return SlopeParameter(parameterId);
                case BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM:
                    return SystemTypeParameter(parameterId);
            }
            return base.GetComputedParameter(parameterId);
        }
    }

    public class DuctType : MEPCurveType
    {
        /// <summary>Round, Rectangular or Oval (the duct type family's shape).</summary>
        [JsonProperty("Shape"), JsonConverter(typeof(StringEnumConverter))]
        internal ConnectorProfileType? ShapeValue { get; set; }
    }

    /// <summary>A flexible duct: kept as the straight line between its ends.</summary>
    public class FlexDuct : MEPCurve
    {
        /// <summary>
        /// Revit's FlexDuct also exposes Points, StartTangent, EndTangent and a static Create
        /// method; this stub has none of them.
        /// </summary>
        public FlexDuct() { CategoryName = "OST_FlexDuctCurves"; }

        internal override Domain CurveDomain { get { return Domain.DomainHvac; } }

        internal override ConnectorProfileType CurveShape
        {
            get { return (Document?.GetElement(GetTypeId()) as FlexDuctType)?.ShapeValue ?? (WidthValue != null ? ConnectorProfileType.Rectangular : ConnectorProfileType.Round); }
        }


        internal override Parameter GetComputedParameter(BuiltInParameter parameterId)
        {
            bool round = CurveShape == ConnectorProfileType.Round;
            if (parameterId == BuiltInParameter.RBS_CURVE_DIAMETER_PARAM && round) return SizeParameter(parameterId, "Diameter");
            if (parameterId == BuiltInParameter.RBS_CURVE_WIDTH_PARAM && !round) return SizeParameter(parameterId, "Width");
            if (parameterId == BuiltInParameter.RBS_CURVE_HEIGHT_PARAM && !round) return SizeParameter(parameterId, "Height");
            if (parameterId == BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM) return SystemTypeParameter(parameterId);
            return base.GetComputedParameter(parameterId);
        }
    }

    public class FlexDuctType : MEPCurveType
    {
        [JsonProperty("Shape"), JsonConverter(typeof(StringEnumConverter))]
        internal ConnectorProfileType? ShapeValue { get; set; }
    }

    public class MechanicalSystemType : MEPSystemType
    {
        internal MechanicalSystemType() { CategoryName = "OST_DuctSystem"; }
    }

    public class MechanicalSystem : MEPSystem
    {
        internal MechanicalSystem() { CategoryName = "OST_DuctSystem"; }

        /// <summary>
        /// Revit's DuctSystemType also names SupplyAir, ExhaustAir and other members. This stub's
        /// enum names only ReturnAir, so any other classification casts to an unnamed number.
        /// </summary>
        public DuctSystemType SystemType { get { return (DuctSystemType)SystemClassification; } }
    }

    /// <summary>The MEP model of a fitting: its part type (stored on the instance).</summary>
    public class MechanicalFitting : MEPModel
    {
        internal MechanicalFitting(FamilyInstance owner) : base(owner) { }

        public PartType PartType { get { return Owner.PartTypeValue ?? PartType.Undefined; } }
    }

    /// <summary>
    /// Unlike Revit, where DuctInsulation derives from InsulationLiningBase and offers members such
    /// as Thickness and a Create method, this stub derives straight from Element and has an empty
    /// body.
    /// </summary>
    public class DuctInsulation : Element
    {
    }

    /// <summary>An MEP space (the room of the mechanical model).</summary>
    public class Space : SpatialElement
    {
        internal Space() { CategoryName = "OST_MEPSpaces"; }

        [JsonProperty("UpperLimitId")]
        internal ElementId UpperLimitIdValue { get; set; }

        [JsonProperty]
        public double LimitOffset { get; set; }

        [JsonProperty]
        public double BaseOffset { get; set; }

        [JsonProperty]
        public double OutdoorAirPerPerson { get; set; }

        [JsonProperty("ZoneId")]
        internal ElementId ZoneIdValue { get; set; }

        public Level UpperLimit
        {
            get { return Document?.GetElement(UpperLimitIdValue) as Level; }
            set { UpperLimitIdValue = value?.Id; }
        }

        [JsonProperty("RoomId")]
        internal ElementId RoomIdValue { get; set; }

        /// <summary>The room the space was made for (kept in the model file as "RoomId").</summary>
        public Autodesk.Revit.DB.Architecture.Room Room { get { return Document?.GetElement(RoomIdValue) as Autodesk.Revit.DB.Architecture.Room; } }
    }

    /// <summary>The space types the code names (the code only switches over them).</summary>
    public enum SpaceType
    {
        Undefined = -1, ActiveStorage = 0, ActiveStorageHmh = 1, AirTrainBusBaggageArea = 2, AirportConcourse = 3,
        AtriumEachAdFloor = 4, AtriumFirstThreeFloors = 5, AudienceSeatingAreaAuditorium = 6, AudienceSeatingAreaConvention = 7,
        AudienceSeatingAreaCourthouse = 8, AudienceSeatingAreaExcercise = 9, AudienceSeatingAreaGymnasium = 10,
        AudienceSeatingAreaMotionPicture = 11, AudienceSeatingAreaPenitentiary = 12, AudienceSeatingAreaPerforming = 13,
        AudienceSeatingAreaPoliceFire = 14, AudienceSeatingAreaReligious = 15, AudienceSeatingAreaSportsArena = 16,
        BankCustomerArea = 17, BankingActivityAreaOffice = 18, BarberBeautyParlor = 19, CardFileCataloguingLibrary = 20,
        ClassroomLecTrainingPenitent = 21, ClassroomLectureTraining = 22, ConferenceMeetingMultipurpose = 23,
        ConfinementCellsCourthouse = 24, ConfinementCellsPenitentiary = 25, CorridorTransition = 26,
        CorridorTransitionManufacture = 27, CorridorsWithWaitingExamHmh = 28, CourtSportsAreaSportsArena = 29,
        CourtroomCourthouse = 30, DepartmentStoreSale = 31, Detailed = 32, DiningArea = 33, DiningAreaCivilServices = 34,
        DiningAreaFamilyDining = 35, DiningAreaHotel = 36, DiningAreaLeisureDining = 37, DiningAreaMotel = 38,
        DiningAreaPenitentiary = 39, DiningAreaTransportation = 40, DormitoryBedroom = 41, DormitoryStudyHall = 42,
        DressingLockerFittingAaExcercise = 43, DressingLockerFittingAuditorium = 44, DressingLockerFittingCourthouse = 45,
        DressingLockerFittingGymnasium = 46, DressingLockerFittingPerforming = 47, ElectricalMechanical = 48, ElevatorLobbies = 49,
        EmergencyHmh = 50, EquipmentRoomManufacture = 51, ExamTreatmentHmh = 52, ExerciseAreaExerciseCenter = 53,
        ExerciseAreaGymnasium = 54, ExhibitSpaceConvention = 55, FellowshipHallReligious = 56, FineMaterialWarehouse = 57,
        FineMerchandiseSaleRetail = 58, FireStationEngineRoomPfs = 59, FoodPreparation = 60, GarageServiceRepairAutomotive = 61,
        GeneralExhibitionMuseum = 62, GeneralHighBayManufacture = 63, GeneralLowBayManufacture = 64,
        HospitalMedicalSuppliesHmh = 65, HospitalNurseryHmh = 66, HospitalRadiologyHmh = 67, HotelConferenceCenterCm = 68,
        InactiveStorage = 69, JudgesChambersCourthouse = 70, LaboratoryOffice = 71, LaundryIroningSorting = 72,
        LaundryWashingHmh = 73, LibraryAudioVisualLav = 74, LivingQuartersDormitory = 75, LivingQuartersHotel = 76,
        LivingQuartersMotel = 77, Lobby = 78, LobbyAuditorium = 79, LobbyHotel = 80, LobbyMotionPicture = 81, LobbyPerforming = 82,
        LobbyPostOffice = 83, LobbyReligious = 84, LoungeRecreation = 85, MallConcourseSale = 86, MassMerchandisingSale = 87,
        MediumBulkyMaterialWarehouse = 88, MerchandisingSale = 89, MuseumAndGalleryStorage = 90, NurseStationHmh = 91,
        OfficeCommonAreasInactiveStrg = 92, OfficeEnclosed = 93, OfficeOpenPlan = 94, OperatingRoomHmh = 95, OtherSpace = 96,
        OtherTelevisedPlayingArea = 97, ParkingAreaAttendant = 98, ParkingAreaPedestrian = 99, PatientRoomHmh = 100,
        PersonalServicesSale = 101, PharmacyHmh = 102, PhysicalTherapyHmh = 103, PlayingAreaGymnasium = 104, Plenum = 105,
        PoliceStationLaboratory = 106, PublicAndStaffLoungeHmh = 107, ReadingAreaLibrary = 108, ReceptionWaitingHotel = 109,
        ReceptionWaitingMotel = 110, ReceptionWaitingTransportation = 111, RecoveryHmh = 112, RestorationMuseum = 113,
        Restrooms = 114, RingSportsAreaSportsArena = 115, SleepingQuartersPfs = 116, SortingAreaPostOffice = 117,
        SpecialtyStoreSale = 118, StacksLibrary = 119, StairsInactive = 120, Stairway = 121, SupermarketSale = 122,
        TerminalTicketCounterSB = 123, WorkshopWorkshop = 124, WorshipPulpitChoir = 125
    }

    public class Zone : Element
    {
        public SpaceSet Spaces
        {
            get
            {
                var set = new SpaceSet();
                if (Document != null)
                    foreach (var s in Document.Elements.OfType<Space>().Where(s => s.ZoneIdValue == Id)) set.Insert(s);
                return set;
            }
        }
    }

    public class SpaceSet : IEnumerable
    {
        private readonly List<Space> items = new List<Space>();
        /// <summary>
        /// Insert is internal here, while Revit's SpaceSet exposes Insert publicly along with
        /// members such as Size, Contains and Erase. Adding a space that is already present returns
        /// false and leaves the set unchanged.
        /// </summary>
        internal bool Insert(Space item) { if (items.Contains(item)) return false; items.Add(item); return true; }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public SpaceSetIterator ForwardIterator() { return new SpaceSetIterator(items); }
    }

    public class SpaceSetIterator : APIIterator
    {
        internal SpaceSetIterator(IEnumerable items) : base(items) { }
    }
}

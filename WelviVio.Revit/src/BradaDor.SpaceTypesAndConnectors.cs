/*
 * Static Revit helpers that turn Revit enum values and English names into display text or enum
 * values, look up an element by name, and pick MEP connectors off family instances.
 * GetSpaceTypeName gives English or Simplified Chinese text for a SpaceType, chosen by the running
 * session's language. GetSpaceTypeElment finds a space-type category element by exact name. The
 * two string mappers convert pipe system classification names to Chinese or to
 * MEPSystemClassification values. The connector methods accept only a FamilyInstance and walk its
 * ConnectorManager with a forward iterator; most return the first connector that passes a filter,
 * while GetElementRelDownUnConnector scans all of them and keeps the lowest. No method keeps state
 * between calls, so they can be called in any order.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Windows;

namespace WelviVio.Revit
{
    /// <summary>
    /// Revit组件扩展类
    /// </summary>
    public partial class BradaDor
    {
        //获取空间类型的显示名称（按当前界面语言）
        public static string GetSpaceTypeName(SpaceType spaceType, UIApplication uiApp)
        {
            // Starts empty and stays empty in every unmatched case: a language other than the two
            // handled below, a SpaceType with no case, or Undefined and OtherSpace. Callers
            // therefore receive an empty string, never null, when no label applies.
            string seName = "";
            // Reads the language of the running Revit session, not a property of the document, so
            // the same model yields English names in one installation and Chinese names in
            // another.
            LanguageType lan = uiApp.Application.Language;
            // Only English_USA and Chinese_Simplified have branches and the outer switch has no
            // default. Any other LanguageType, such as Chinese_Traditional or German, leaves the
            // switch untouched and the method returns the empty string.
            switch (lan)
            {
                case LanguageType.English_USA: //0           
                    // The inner switch has no default, so a SpaceType member without a case here
                    // leaves seName empty. Both language branches list the same members in the
                    // same order, so a new case added here needs its counterpart in the Chinese
                    // branch, or that language silently returns empty text.
                    switch (spaceType)
                    {
                        // Undefined gives the same empty string as an untranslated value, so the
                        // result alone cannot tell an undefined space type from a missing label.
                        case SpaceType.Undefined:
                            seName = "";
                            break;
                        case SpaceType.ActiveStorage:
                            seName = "Active Storage";
                            break;
                        // Most labels append the facility category after " - ", for example
                        // AudienceSeatingAreaGymnasium gives "Audience/Seating Area - Gymnasium".
                        // The text is hard-coded here and is not read from Revit, so it changes
                        // only when this switch is edited.
                        case SpaceType.ActiveStorageHmh:
                            seName = "Active Storage - Hospital/Healthcare";
                            break;
                        case SpaceType.AirTrainBusBaggageArea:
                            seName = "Air/Train/Bus - Baggage Area";
                            break;
                        case SpaceType.AirportConcourse:
                            seName = "Airport - Concourse";
                            break;
                        case SpaceType.AtriumEachAdFloor:
                            seName = "Atrium - Each Additional Floor";
                            break;
                        case SpaceType.AtriumFirstThreeFloors:
                            seName = "Atrium - First Three Floors";
                            break;
                        case SpaceType.AudienceSeatingAreaPenitentiary:
                            seName = "Audience/Seating Area - Penitentiary";
                            break;
                        case SpaceType.AudienceSeatingAreaExcercise:
                            seName = "Audience/Seating Area - Exercise Center";
                            break;
                        case SpaceType.AudienceSeatingAreaGymnasium:
                            seName = "Audience/Seating Area - Gymnasium";
                            break;
                        case SpaceType.AudienceSeatingAreaSportsArena:
                            seName = "Audience/Seating Area - Sports Arena";
                            break;
                        case SpaceType.AudienceSeatingAreaConvention:
                            seName = "Audience/Seating Area - Convention Center";
                            break;
                        case SpaceType.AudienceSeatingAreaMotionPicture:
                            seName = "Audience/Seating Area - Motion Picture Theatre";
                            break;
                        case SpaceType.AudienceSeatingAreaPerforming:
                            seName = "Audience/Seating Area - Performing Arts Theatre";
                            break;
                        case SpaceType.AudienceSeatingAreaReligious:
                            seName = "Audience/Seating Area - Religious";
                            break;
                        case SpaceType.AudienceSeatingAreaPoliceFire:
                            seName = "Audience/Seating Area - Police/Fire Stations";
                            break;
                        case SpaceType.AudienceSeatingAreaCourthouse:
                            seName = "Audience/Seating Area - Court House";
                            break;
                        case SpaceType.AudienceSeatingAreaAuditorium:
                            seName = "Audience/Seating Area - Auditorium";
                            break;
                        case SpaceType.BankCustomerArea:
                            seName = "Bank Customer Area";
                            break;
                        case SpaceType.BankingActivityAreaOffice:
                            seName = "Banking Activity Area - Office";
                            break;
                        case SpaceType.BarberBeautyParlor:
                            seName = "Barber and Beauty Parlor";
                            break;
                        case SpaceType.CardFileCataloguingLibrary:
                            seName = "Card File and Cataloguing - Library";
                            break;
                        case SpaceType.ClassroomLecTrainingPenitent:
                            seName = "Classroom/Lecture/Training - Penitentiary";
                            break;
                        case SpaceType.ClassroomLectureTraining:
                            seName = "Classroom/Lecture/Training";
                            break;
                        case SpaceType.ConfinementCellsPenitentiary:
                            seName = "Confinement Cells - Penitentiary";
                            break;
                        case SpaceType.ConfinementCellsCourthouse:
                            seName = "Confinement Cells - Courthouse";
                            break;
                        case SpaceType.ConferenceMeetingMultipurpose:
                            seName = "Conference Meeting/Multipurpose";
                            break;
                        case SpaceType.CorridorTransition:
                            seName = "Corridor/Transition";
                            break;
                        case SpaceType.CorridorTransitionManufacture:
                            seName = "Corridor/Transition - Manufacturing Facility";
                            break;
                        case SpaceType.CorridorsWithWaitingExamHmh:
                            seName = "Corridors with Patient Waiting Exam - Hospital/Healthcare";
                            break;
                        case SpaceType.CourtSportsAreaSportsArena:
                            seName = "Court Sports Area - Sports Arena";
                            break;
                        case SpaceType.CourtroomCourthouse:
                            seName = "Courtroom - Courthouse";
                            break;
                        case SpaceType.DepartmentStoreSale:
                            seName = "Department Store Sales Area - Retail";
                            break;
                        case SpaceType.Detailed:
                            seName = "Detailed - Manufacturing Facility";
                            break;
                        case SpaceType.DiningArea:
                            seName = "Dining Area";
                            break;
                        case SpaceType.DiningAreaHotel:
                            seName = "Dining Area - Hotel";
                            break;
                        case SpaceType.DiningAreaFamilyDining:
                            seName = "Dining Area - Family Dining";
                            break;
                        case SpaceType.DiningAreaLeisureDining:
                            seName = "Dining Area - Lounge/Leisure Dining";
                            break;
                        case SpaceType.DiningAreaMotel:
                            seName = "Dining Area - Motel";
                            break;
                        case SpaceType.DiningAreaTransportation:
                            seName = "Dining Area - Transportation";
                            break;
                        case SpaceType.DiningAreaPenitentiary:
                            seName = "Dining Area - Penitentiary";
                            break;
                        case SpaceType.DiningAreaCivilServices:
                            seName = "Dining Area - Civil Services";
                            break;
                        case SpaceType.DormitoryBedroom:
                            seName = "Dormitory Bedroom";
                            break;
                        case SpaceType.DormitoryStudyHall:
                            seName = "Dormitory Study Hall";
                            break;
                        case SpaceType.DressingLockerFittingGymnasium:
                            seName = "Dressing/Locker/Fitting Room - Gymnasium";
                            break;
                        case SpaceType.DressingLockerFittingCourthouse:
                            seName = "Dressing/Locker/Fitting Room - Courthouse";
                            break;
                        case SpaceType.DressingLockerFittingPerforming:
                            seName = "Dressing/Locker/Fitting Room - Performing Arts Theatre";
                            break;
                        case SpaceType.DressingLockerFittingAuditorium:
                            seName = "Dressing/Locker/Fitting Room - Auditorium";
                            break;
                        case SpaceType.DressingLockerFittingAaExcercise:
                            seName = "Dressing/Locker/Fitting Room - Exercise Center";
                            break;
                        case SpaceType.ElectricalMechanical:
                            seName = "Electrical/Mechanical";
                            break;
                        case SpaceType.ElevatorLobbies:
                            seName = "Elevator Lobbies";
                            break;
                        case SpaceType.EmergencyHmh:
                            seName = "Emergency - Hospital/Healthcare";
                            break;
                        case SpaceType.EquipmentRoomManufacture:
                            seName = "Equipment Room - Manufacturing Facility";
                            break;
                        case SpaceType.ExamTreatmentHmh:
                            seName = "Exam/Treatment - Hospital/Healthcare";
                            break;
                        case SpaceType.ExerciseAreaExerciseCenter:
                            seName = "Exercise Area - Exercise Center";
                            break;
                        case SpaceType.ExerciseAreaGymnasium:
                            seName = "Exercise Area - Gymnasium";
                            break;
                        case SpaceType.ExhibitSpaceConvention:
                            seName = "Exhibit Space - Convention Center";
                            break;
                        case SpaceType.FellowshipHallReligious:
                            seName = "Fellowship Hall - Religious Buildings";
                            break;
                        case SpaceType.FineMaterialWarehouse:
                            seName = "Fine Material - Warehouse";
                            break;
                        case SpaceType.FineMerchandiseSaleRetail:
                            seName = "Fine Merchandise Sales Area - Retail";
                            break;
                        case SpaceType.FireStationEngineRoomPfs:
                            seName = "Fire Station Engine Room - Police/Fire Station";
                            break;
                        case SpaceType.FoodPreparation:
                            seName = "Food Preparation";
                            break;
                        case SpaceType.GarageServiceRepairAutomotive:
                            seName = "Garage Service/Repair - Automotive Facility";
                            break;
                        case SpaceType.GeneralHighBayManufacture:
                            seName = "General High Bay - Manufacturing Facility";
                            break;
                        case SpaceType.GeneralLowBayManufacture:
                            seName = "General Low Bay - Manufacturing Facility";
                            break;
                        case SpaceType.GeneralExhibitionMuseum:
                            seName = "General Exhibition - Museum";
                            break;
                        case SpaceType.HospitalNurseryHmh:
                            seName = "Hospital - Nursery - Hospital/Healthcare";
                            break;
                        case SpaceType.HospitalMedicalSuppliesHmh:
                            seName = "Hospital/Medical Supplies - Hospital/Healthcare";
                            break;
                        case SpaceType.HospitalRadiologyHmh:
                            seName = "Hospital/Radiology - Hospital/Healthcare";
                            break;
                        case SpaceType.HotelConferenceCenterCm:
                            seName = "Hotel/Conference Center - Conference/Meeting";
                            break;
                        case SpaceType.InactiveStorage:
                            seName = "Inactive Storage";
                            break;
                        case SpaceType.JudgesChambersCourthouse:
                            seName = "Judges Chambers - Courthouse";
                            break;
                        case SpaceType.LaboratoryOffice:
                            seName = "Laboratory - Office";
                            break;
                        case SpaceType.LaundryIroningSorting:
                            seName = "Laundry - Ironing and Sorting";
                            break;
                        case SpaceType.LaundryWashingHmh:
                            seName = "Laundry - Washing - Hospital/Healthcare";
                            break;
                        case SpaceType.LibraryAudioVisualLav:
                            seName = "Library - Audio Visual - Library-Audio Visual";
                            break;
                        case SpaceType.LivingQuartersDormitory:
                            seName = "Living Quarters - Dormitory";
                            break;
                        case SpaceType.LivingQuartersMotel:
                            seName = "Living Quarters - Motel";
                            break;
                        case SpaceType.LivingQuartersHotel:
                            seName = "Living Quarters - Hotel";
                            break;
                        case SpaceType.Lobby:
                            seName = "Lobby";
                            break;
                        case SpaceType.LobbyReligious:
                            seName = "Lobby - Religious Buildings";
                            break;
                        case SpaceType.LobbyMotionPicture:
                            seName = "Lobby - Motion Picture Theatre";
                            break;
                        case SpaceType.LobbyAuditorium:
                            seName = "Lobby - Auditorium";
                            break;
                        case SpaceType.LobbyPerforming:
                            seName = "Lobby - Performing Arts Theatre";
                            break;
                        case SpaceType.LobbyPostOffice:
                            seName = "Lobby - Post Office";
                            break;
                        case SpaceType.LobbyHotel:
                            seName = "Lobby - Hotel";
                            break;
                        case SpaceType.LoungeRecreation:
                            seName = "Lounge/Recreation";
                            break;
                        case SpaceType.MallConcourseSale:
                            seName = "Mall Concourse Sales Area - Retail";
                            break;
                        case SpaceType.MassMerchandisingSale:
                            seName = "Mass Merchandising Sales Area - Retail";
                            break;
                        case SpaceType.MediumBulkyMaterialWarehouse:
                            seName = "Medium/Bulky Material - Warehouse";
                            break;
                        case SpaceType.MerchandisingSale:
                            seName = "Merchandising Sales Area - Retail";
                            break;
                        case SpaceType.MuseumAndGalleryStorage:
                            seName = "Museum and Gallery - Storage - Museum and Gallery - Storage";
                            break;
                        case SpaceType.NurseStationHmh:
                            seName = "Nurse Station - Hospital/Healthcare";
                            break;
                        case SpaceType.OfficeEnclosed:
                            seName = "Office - Enclosed";
                            break;
                        case SpaceType.OfficeOpenPlan:
                            seName = "Office - Open Plan";
                            break;
                        case SpaceType.OfficeCommonAreasInactiveStrg:
                            seName = "Office Common Activity Areas - Inactive Storage";
                            break;
                        case SpaceType.OperatingRoomHmh:
                            seName = "Operating Room - Hospital/Healthcare";
                            break;
                        case SpaceType.OtherTelevisedPlayingArea:
                            seName = "Other Televised Playing Area - Sports Arena";
                            break;
                        case SpaceType.ParkingAreaAttendant:
                            seName = "Parking Area - Attendant only - Parking Garage";
                            break;
                        case SpaceType.ParkingAreaPedestrian:
                            seName = "Parking Area - Pedestrian - Parking Garage";
                            break;
                        case SpaceType.PatientRoomHmh:
                            seName = "Patient Room - Hospital/Healthcare";
                            break;
                        case SpaceType.PersonalServicesSale:
                            seName = "Personal Services Sales Area - Retail";
                            break;
                        case SpaceType.PharmacyHmh:
                            seName = "Pharmacy - Hospital/Healthcare";
                            break;
                        case SpaceType.PhysicalTherapyHmh:
                            seName = "Physical Therapy - Hospital/Healthcare";
                            break;
                        case SpaceType.PlayingAreaGymnasium:
                            seName = "Playing Area Gymnasium";
                            break;
                        case SpaceType.Plenum:
                            seName = "Plenum";
                            break;
                        case SpaceType.PoliceStationLaboratory:
                            seName = "Police Station Laboratory - Police/Fire Stations";
                            break;
                        case SpaceType.PublicAndStaffLoungeHmh:
                            seName = "Public and Staff Lounge - Hospital/Healthcare";
                            break;
                        case SpaceType.ReadingAreaLibrary:
                            seName = "Reading Area - Library";
                            break;
                        case SpaceType.ReceptionWaitingTransportation:
                            seName = "Reception/Waiting - Transportation";
                            break;
                        case SpaceType.ReceptionWaitingMotel:
                            seName = "Reception/Waiting - Motel";
                            break;
                        case SpaceType.ReceptionWaitingHotel:
                            seName = "Reception/Waiting - Hotel";
                            break;
                        case SpaceType.RecoveryHmh:
                            seName = "Recovery - Hospital/Healthcare";
                            break;
                        case SpaceType.RestorationMuseum:
                            seName = "Restoration - Museum";
                            break;
                        case SpaceType.Restrooms:
                            seName = "Restrooms";
                            break;
                        case SpaceType.RingSportsAreaSportsArena:
                            seName = "Ring Sports Area - Sports Arena";
                            break;
                        case SpaceType.SleepingQuartersPfs:
                            seName = "Sleeping Quarters - Police/Fire Station";
                            break;
                        case SpaceType.SortingAreaPostOffice:
                            seName = "Sorting Area - Post Office";
                            break;
                        case SpaceType.SpecialtyStoreSale:
                            seName = "Specialty Store Sales Area - Retail";
                            break;
                        case SpaceType.StacksLibrary:
                            seName = "Stacks - Library";
                            break;
                        case SpaceType.StairsInactive:
                            seName = "Stairs - Inactive";
                            break;
                        case SpaceType.Stairway:
                            seName = "Stairway";
                            break;
                        case SpaceType.SupermarketSale:
                            seName = "Supermarket Sales Area - Retail";
                            break;
                        case SpaceType.TerminalTicketCounterSB:
                            seName = "Terminal - Ticket Counter - Transportation";
                            break;
                        case SpaceType.WorkshopWorkshop:
                            seName = "Workshop - Workshop";
                            break;
                        case SpaceType.WorshipPulpitChoir:
                            seName = "Worship - Pulpit Choir - Religious";
                            break;
                        // OtherSpace, like Undefined, yields empty text rather than a label.
                        case SpaceType.OtherSpace:
                            seName = "";
                            break;

                    }
                    // Ends the English branch. The label is returned below as written, with no
                    // trimming and no fallback to the Chinese list.
                    break;
                //简体中文
                case LanguageType.Chinese_Simplified: //6
                    // Same member list as the English branch, mapped to Simplified Chinese labels.
                    // The branch is chosen only by session language, so a Chinese session never
                    // falls back to the English text, even where the label here is empty.
                    switch (spaceType)
                    {
                        case SpaceType.Undefined:
                            seName = "";
                            break;
                        case SpaceType.ActiveStorage:
                            seName = "活动区";
                            break;
                        case SpaceType.ActiveStorageHmh:
                            seName = "活动区 - 医院/保健中心";
                            break;
                        case SpaceType.AirTrainBusBaggageArea:
                            seName = "飞机/火车/公共汽车 - 行李区";
                            break;
                        case SpaceType.AirportConcourse:
                            seName = "机场 - 中央广场";
                            break;
                        case SpaceType.AtriumEachAdFloor:
                            seName = "天井 - 其他每一层";
                            break;
                        case SpaceType.AtriumFirstThreeFloors:
                            seName = "天井 - 前三层";
                            break;
                        case SpaceType.AudienceSeatingAreaPenitentiary:
                            seName = "观众席/坐席 - 监狱";
                            break;
                        case SpaceType.AudienceSeatingAreaExcercise:
                            seName = "观众席/坐席 - 运动中心";
                            break;
                        case SpaceType.AudienceSeatingAreaGymnasium:
                            seName = "观众席/坐席 - 体育馆";
                            break;
                        case SpaceType.AudienceSeatingAreaSportsArena:
                            seName = "观众席/坐席 - 体育场";
                            break;
                        case SpaceType.AudienceSeatingAreaConvention:
                            seName = "观众席/坐席 - 会议中心";
                            break;
                        case SpaceType.AudienceSeatingAreaMotionPicture:
                            seName = "观众席/坐席 - 电影院";
                            break;
                        case SpaceType.AudienceSeatingAreaPerforming:
                            seName = "观众席/坐席 - 剧院";
                            break;
                        case SpaceType.AudienceSeatingAreaReligious:
                            seName = "观众席/坐席 - 宗教";
                            break;
                        case SpaceType.AudienceSeatingAreaPoliceFire:
                            seName = "观众席/坐席 - 警察局/消防队";
                            break;
                        case SpaceType.AudienceSeatingAreaCourthouse:
                            seName = "观众席/坐席 - 法院";
                            break;
                        case SpaceType.AudienceSeatingAreaAuditorium:
                            seName = "观众席/坐席 - 礼堂";
                            break;
                        case SpaceType.BankCustomerArea:
                            seName = "银行客户区";
                            break;
                        case SpaceType.BankingActivityAreaOffice:
                            seName = "银行业务活动区 - 办公室";
                            break;
                        case SpaceType.BarberBeautyParlor:
                            seName = "理发美容店";
                            break;
                        case SpaceType.CardFileCataloguingLibrary:
                            seName = "卡片目录与编目 - 图书馆";
                            break;
                        case SpaceType.ClassroomLecTrainingPenitent:
                            seName = "教室/演讲室/培训室 - 监狱";
                            break;
                        case SpaceType.ClassroomLectureTraining:
                            seName = "教室/演讲室/培训室";
                            break;
                        case SpaceType.ConfinementCellsPenitentiary:
                            seName = "禁闭室 - 监狱";
                            break;
                        case SpaceType.ConfinementCellsCourthouse:
                            seName = "禁闭室 - 法院";
                            break;
                        case SpaceType.ConferenceMeetingMultipurpose:
                            seName = "会议室/多功能厅";
                            break;
                        case SpaceType.CorridorTransition:
                            seName = "走廊/过道";
                            break;
                        case SpaceType.CorridorTransitionManufacture:
                            seName = "走廊/过道 - 制造厂";
                            break;
                        case SpaceType.CorridorsWithWaitingExamHmh:
                            seName = "候诊患者走廊 - 医院/保健中心";
                            break;
                        case SpaceType.CourtSportsAreaSportsArena:
                            seName = "运动场地 - 体育场";
                            break;
                        case SpaceType.CourtroomCourthouse:
                            seName = "法庭 - 法院";
                            break;
                        case SpaceType.DepartmentStoreSale:
                            seName = "百货公司销售区 - 零售店";
                            break;
                        case SpaceType.Detailed:
                            seName = "车间 - 制造厂";
                            break;
                        case SpaceType.DiningArea:
                            seName = "餐饮区";
                            break;
                        case SpaceType.DiningAreaHotel:
                            seName = "餐饮区 - 旅馆";
                            break;
                        case SpaceType.DiningAreaFamilyDining:
                            seName = "餐饮区 - 餐饮连锁店";
                            break;
                        case SpaceType.DiningAreaLeisureDining:
                            seName = "餐饮区 - 餐饮娱乐场所";
                            break;
                        case SpaceType.DiningAreaMotel:
                            seName = "餐饮区 - 汽车旅馆";
                            break;
                        case SpaceType.DiningAreaTransportation:
                            seName = "餐饮区 - 运输部门";
                            break;
                        case SpaceType.DiningAreaPenitentiary:
                            seName = "餐饮区 - 监狱";
                            break;
                        case SpaceType.DiningAreaCivilServices:
                            seName = "餐饮区 - 行政机构";
                            break;
                        case SpaceType.DormitoryBedroom:
                            seName = "宿舍卧室";
                            break;
                        case SpaceType.DormitoryStudyHall:
                            seName = "宿舍自习室";
                            break;
                        case SpaceType.DressingLockerFittingGymnasium:
                            seName = "化妆室/衣帽室/换衣间 - 体育馆";
                            break;
                        case SpaceType.DressingLockerFittingCourthouse:
                            seName = "化妆室/衣帽室/换衣间 - 法院";
                            break;
                        case SpaceType.DressingLockerFittingPerforming:
                            seName = "化妆室/衣帽室/换衣间 - 剧院";
                            break;
                        case SpaceType.DressingLockerFittingAuditorium:
                            seName = "化妆室/衣帽室/换衣间 - 礼堂";
                            break;
                        case SpaceType.DressingLockerFittingAaExcercise:
                            seName = "化妆室/衣帽室/换衣间 - 运动中心";
                            break;
                        case SpaceType.ElectricalMechanical:
                            seName = "电气/机械";
                            break;
                        case SpaceType.ElevatorLobbies:
                            seName = "电梯间";
                            break;
                        case SpaceType.EmergencyHmh:
                            seName = "急救室 - 医院/保健中心";
                            break;
                        case SpaceType.EquipmentRoomManufacture:
                            seName = "控制室 - 制造厂";
                            break;
                        case SpaceType.ExamTreatmentHmh:
                            seName = "检查/治疗室 - 医院/保健中心";
                            break;
                        case SpaceType.ExerciseAreaExerciseCenter:
                            seName = "运动区 - 运动中心";
                            break;
                        case SpaceType.ExerciseAreaGymnasium:
                            seName = "运动区 - 体育馆";
                            break;
                        case SpaceType.ExhibitSpaceConvention:
                            seName = "展览区 - 会议中心";
                            break;
                        case SpaceType.FellowshipHallReligious:
                            seName = "教堂 - 宗教建筑";
                            break;
                        case SpaceType.FineMaterialWarehouse:
                            seName = "精细材质 - 仓库";
                            break;
                        case SpaceType.FineMerchandiseSaleRetail:
                            seName = "精品销售区 - 零售店";
                            break;
                        case SpaceType.FireStationEngineRoomPfs:
                            seName = "消防队消防车库 - 警察局/消防队";
                            break;
                        case SpaceType.FoodPreparation:
                            seName = "食物准备室";
                            break;
                        case SpaceType.GarageServiceRepairAutomotive:
                            seName = "修理厂服务/维修间 - 汽车工厂";
                            break;
                        case SpaceType.GeneralHighBayManufacture:
                            seName = "普通高开间 - 制造厂";
                            break;
                        case SpaceType.GeneralLowBayManufacture:
                            seName = "普通低开间 - 制造厂";
                            break;
                        case SpaceType.GeneralExhibitionMuseum:
                            seName = "普通展览 - 博物馆";
                            break;
                        case SpaceType.HospitalNurseryHmh:
                            seName = "医院 - 婴儿室 - 医院/保健中心";
                            break;
                        case SpaceType.HospitalMedicalSuppliesHmh:
                            seName = "医院/医疗用品处 - 医院/保健中心 ";
                            break;
                        case SpaceType.HospitalRadiologyHmh:
                            seName = "医院/放射科 - 医院/保健中心";
                            break;
                        case SpaceType.HotelConferenceCenterCm:
                            seName = "旅馆/会议中心 - 会议";
                            break;
                        case SpaceType.InactiveStorage:
                            seName = "非活动区";
                            break;
                        case SpaceType.JudgesChambersCourthouse:
                            seName = "审判席 - 法院";
                            break;
                        case SpaceType.LaboratoryOffice:
                            seName = "L实验室 - 办公室";
                            break;
                        case SpaceType.LaundryIroningSorting:
                            seName = "洗衣店 - 熨烫和整理";
                            break;
                        case SpaceType.LaundryWashingHmh:
                            seName = "洗衣店 - 洗衣 - 医院/保健中心";
                            break;
                        case SpaceType.LibraryAudioVisualLav:
                            seName = "图书馆 - 视听室 - 图书馆视听室";
                            break;
                        case SpaceType.LivingQuartersDormitory:
                            seName = "生活区 - 宿舍";
                            break;
                        case SpaceType.LivingQuartersMotel:
                            seName = "生活区 - 汽车旅馆";
                            break;
                        case SpaceType.LivingQuartersHotel:
                            seName = "生活区 - 旅馆";
                            break;
                        case SpaceType.Lobby:
                            seName = "大厅";
                            break;
                        case SpaceType.LobbyReligious:
                            seName = "大厅 - 宗教建筑";
                            break;
                        case SpaceType.LobbyMotionPicture:
                            seName = "大厅 - 电影院";
                            break;
                        case SpaceType.LobbyAuditorium:
                            seName = "大厅 - 礼堂";
                            break;
                        case SpaceType.LobbyPerforming:
                            seName = "大厅 - 剧院";
                            break;
                        case SpaceType.LobbyPostOffice:
                            seName = "大厅 - 邮局";
                            break;
                        case SpaceType.LobbyHotel:
                            seName = "大厅 - 旅馆";
                            break;
                        case SpaceType.LoungeRecreation:
                            seName = "休闲娱乐场所";
                            break;
                        case SpaceType.MallConcourseSale:
                            seName = "购物商场销售区 - 零售店";
                            break;
                        case SpaceType.MassMerchandisingSale:
                            seName = "大众促销区 - 零售店";
                            break;
                        case SpaceType.MediumBulkyMaterialWarehouse:
                            seName = "中型/大型材质 - 仓库";
                            break;
                        case SpaceType.MerchandisingSale:
                            seName = "促销区 - 零售店";
                            break;
                        case SpaceType.MuseumAndGalleryStorage:
                            seName = "博物馆及画廊 - 仓库 - 博物馆及画廊 - 仓库";
                            break;
                        case SpaceType.NurseStationHmh:
                            seName = "护士室 - 医院/保健中心";
                            break;
                        case SpaceType.OfficeEnclosed:
                            seName = "办公室 - 封闭";
                            break;
                        case SpaceType.OfficeOpenPlan:
                            seName = "办公室 - 开放";
                            break;
                        case SpaceType.OfficeCommonAreasInactiveStrg:
                            seName = "办公室公共活动区 - 非活动区";
                            break;
                        case SpaceType.OperatingRoomHmh:
                            seName = "手术室 - 医院/保健中心";
                            break;
                        case SpaceType.OtherTelevisedPlayingArea:
                            seName = "其他电视播放区 - 体育场";
                            break;
                        case SpaceType.ParkingAreaAttendant:
                            seName = "停车区 - 仅出席人员 - 停车库";
                            break;
                        case SpaceType.ParkingAreaPedestrian:
                            seName = "停车区 - 行人 - 停车库";
                            break;
                        case SpaceType.PatientRoomHmh:
                            seName = "病房 - 医院/保健中心";
                            break;
                        case SpaceType.PersonalServicesSale:
                            seName = "个人服务销售区 - 零售店";
                            break;
                        case SpaceType.PharmacyHmh:
                            seName = "药房 - 医院/保健中心";
                            break;
                        case SpaceType.PhysicalTherapyHmh:
                            seName = "理疗室 - 医院/保健中心";
                            break;
                        case SpaceType.PlayingAreaGymnasium:
                            seName = "活动区 - 体育馆";
                            break;
                        case SpaceType.Plenum:
                            seName = "正压送风系统";
                            break;
                        case SpaceType.PoliceStationLaboratory:
                            seName = "警察局实验室 - 警察局/消防队";
                            break;
                        case SpaceType.PublicAndStaffLoungeHmh:
                            seName = "公共休息室和员工休息室 - 医院/保健中心";
                            break;
                        case SpaceType.ReadingAreaLibrary:
                            seName = "阅览区 - 图书馆";
                            break;
                        case SpaceType.ReceptionWaitingTransportation:
                            seName = "接待处/等待区 - 运输部门";
                            break;
                        case SpaceType.ReceptionWaitingMotel:
                            seName = "接待处/等待区 - 汽车旅馆";
                            break;
                        case SpaceType.ReceptionWaitingHotel:
                            seName = "接待处/等待区 - 旅馆";
                            break;
                        case SpaceType.RecoveryHmh:
                            seName = "康复室 - 医院/保健中心";
                            break;
                        case SpaceType.RestorationMuseum:
                            seName = "修复室 - 博物馆";
                            break;
                        case SpaceType.Restrooms:
                            seName = "公共卫生间";
                            break;
                        case SpaceType.RingSportsAreaSportsArena:
                            seName = "环形体育场 - 体育场";
                            break;
                        case SpaceType.SleepingQuartersPfs:
                            seName = "休息室 - 警察局/消防队";
                            break;
                        case SpaceType.SortingAreaPostOffice:
                            seName = "分拣区 - 邮局";
                            break;
                        case SpaceType.SpecialtyStoreSale:
                            seName = "特产商店销售区 - 零售店 ";
                            break;
                        case SpaceType.StacksLibrary:
                            seName = "书库 - 图书馆";
                            break;
                        case SpaceType.StairsInactive:
                            seName = "楼梯 - 非活动区";
                            break;
                        case SpaceType.Stairway:
                            seName = "楼梯";
                            break;
                        case SpaceType.SupermarketSale:
                            seName = "超市销售区 - 零售店";
                            break;
                        case SpaceType.TerminalTicketCounterSB:
                            seName = "车站 - 售票处 - 运输部门";
                            break;
                        case SpaceType.WorkshopWorkshop:
                            seName = "车间 - 车间";
                            break;
                        case SpaceType.WorshipPulpitChoir:
                            seName = "礼拜 - 牧师唱诗班席位 - 宗教";
                            break;
                        // As in the English branch, OtherSpace maps to empty text.
                        case SpaceType.OtherSpace:
                            seName = "";
                            break;
                    }
                    // Ends the Chinese branch; the outer switch then exits with whatever seName
                    // holds.
                    break;
            }
            // The result is never null. An empty string covers unhandled languages, Undefined,
            // OtherSpace and any enum value without a case.
            return seName;
        }
        /// <summary>
        /// 获取指定名称的空间类型对象
        /// </summary>
        /// <param name="steName">空间类型名称</param>
        /// <param name="doc">文档对象</param>
        /// <returns>返回空间类型元素</returns>
        public static Element GetSpaceTypeElment(String steName, Document doc)
        {
            // The catch only rethrows with a bare throw, which keeps the original stack trace. Any
            // exception from collecting elements or reading their names therefore reaches the
            // caller unchanged.
            try
            {
                // Collects over the whole document. Revit refuses to iterate a collector with no
                // filter applied, so the category filter on the next line must come before the
                // loop.
                FilteredElementCollector fElementCollector = new FilteredElementCollector(doc);
                // OfCategory adds its filter to this same collector and returns it, so ignoring
                // the return value still narrows the loop below. Only a category filter is
                // applied, with no class filter.
                fElementCollector.OfCategory(BuiltInCategory.OST_SpaceTypes);
                // Remains null when no element name matches; that null is what the method returns
                // in that case.
                Element ele = null;
                // A linear scan in collector order, so the cost grows with the number of elements
                // in the space-type category.
                foreach (Element e in fElementCollector)
                {
                    //获得空间类型
                    if (e.Name == steName)
                    {
                        // The test is string ==, an ordinal and case-sensitive comparison. "Office
                        // - Enclosed" does not match "office - enclosed" or a name with extra
                        // spaces. The first element in collector order with the exact name wins,
                        // and later duplicates are never seen because of the break.
                        ele = e;
                        break;
                    }
                }

                // Returns the matching Element or null, so callers must check for null before
                // casting it or reading its parameters. A null steName also yields null unless
                // some element's Name is itself null.
                return ele;
            }
            catch (Exception)
            {
                throw;
            }


        }
        /// <summary>
        /// 获取管道系统分类名称
        /// </summary>
        /// <param name="enName"></param>
        public static string GetPipeSystemClassicCH(string enName)
        {
            // Assigned on every path, including the default, so this initial empty value is never
            // returned.
            string msg = "";
            // Matches whole strings exactly and case-sensitively. The keys are space-separated
            // English names such as "Domestic Cold Water", not the enum identifiers that
            // GetMEPSystemClassificationByName expects. "DomesticColdWater" therefore falls
            // through to the default here and is returned untranslated.
            switch (enName)
            {
                // Only piping classifications have cases; air and electrical names such as "Supply
                // Air" take the default path and come back unchanged.
                case "Domestic Cold Water":
                    msg = "家用冷水";
                    break;
                case "Domestic Hot Water":
                    msg = "家用热水";
                    break;
                case "Fire Protect Dry":
                    msg = "干式消防系统";
                    break;
                case "Fire Protect Other":
                    msg = "其他消防系统";
                    break;
                // The key needs the hyphen and capital A. "Fire Protect Pre-Action" is translated,
                // while "Fire Protect Preaction" is returned as given.
                case "Fire Protect Pre-Action":
                    msg = "预作用消防系统";
                    break;
                case "Fire Protect Wet":
                    msg = "湿式消防系统";
                    break;
                case "Fitting":
                    msg = "管件";
                    break;
                case "Global":
                    msg = "全局";
                    break;
                case "Other Pipe":
                    msg = "其他";
                    break;
                case "Return Hydronic":
                    msg = "循环回水";
                    break;
                case "Sanitary":
                    msg = "卫生设备";
                    break;
                case "Supply Hydronic":
                    msg = "循环供水";
                    break;
                // The key is "Undefined SystemType", with a space and the word SystemType, which
                // differs from the enum member name UndefinedSystemClassification.
                case "Undefined SystemType":
                    msg = "未定义";
                    break;
                case "Vent":
                    msg = "通风孔";
                    break;
                // Unknown names are returned as given, so the result is never empty for non-empty
                // input. A null input also reaches this branch, because no case label matches
                // null, and comes back as null.
                default:
                    msg = enName;
                    break;
            }
            return msg;
        }

        /// <summary>
        /// 获取系统名称，返回值用于逻辑判断
        /// </summary>
        public static MEPSystemClassification GetMEPSystemClassificationByName(string name)
        {
            // Starts as UndefinedSystemClassification, which is also the value the default case
            // assigns. Every unrecognized input therefore produces that member.
            MEPSystemClassification mSystemClassification = MEPSystemClassification.UndefinedSystemClassification;
            // Each key is the exact identifier of a MEPSystemClassification member. The switch
            // acts as a case-sensitive parse limited to the listed members, so "supplyair" and
            // "Supply Air" both give UndefinedSystemClassification, while "SupplyAir" gives
            // SupplyAir.
            switch (name)
            {
                case "CableTrayConduit":
                    mSystemClassification = MEPSystemClassification.CableTrayConduit;
                    break;
                case "Communication":
                    mSystemClassification = MEPSystemClassification.Communication;
                    break;
                case "CondensateDrain":
                    mSystemClassification = MEPSystemClassification.CondensateDrain;
                    break;
                case "Controls":
                    mSystemClassification = MEPSystemClassification.Controls;
                    break;
                case "DataCircuit":
                    mSystemClassification = MEPSystemClassification.DataCircuit;
                    break;
                case "DomesticColdWater":
                    mSystemClassification = MEPSystemClassification.DomesticColdWater;
                    break;
                case "DomesticHotWater":
                    mSystemClassification = MEPSystemClassification.DomesticHotWater;
                    break;
                case "ExhaustAir":
                    mSystemClassification = MEPSystemClassification.ExhaustAir;
                    break;
                case "FireAlarm":
                    mSystemClassification = MEPSystemClassification.FireAlarm;
                    break;
                case "FireProtectDry":
                    mSystemClassification = MEPSystemClassification.FireProtectDry;
                    break;
                case "FireProtectOther":
                    mSystemClassification = MEPSystemClassification.FireProtectOther;
                    break;
                case "FireProtectPreaction":
                    mSystemClassification = MEPSystemClassification.FireProtectPreaction;
                    break;
                case "FireProtectWet":
                    mSystemClassification = MEPSystemClassification.FireProtectWet;
                    break;
                case "Fitting":
                    mSystemClassification = MEPSystemClassification.Fitting;
                    break;
                case "Global":
                    mSystemClassification = MEPSystemClassification.Global;
                    break;
                case "NurseCall":
                    mSystemClassification = MEPSystemClassification.NurseCall;
                    break;
                case "OtherAir":
                    mSystemClassification = MEPSystemClassification.OtherAir;
                    break;
                case "OtherPipe":
                    mSystemClassification = MEPSystemClassification.OtherPipe;
                    break;
                case "PowerBalanced":
                    mSystemClassification = MEPSystemClassification.PowerBalanced;
                    break;
                case "PowerCircuit":
                    mSystemClassification = MEPSystemClassification.PowerCircuit;
                    break;
                // The key has a capital U in "UnBalanced", matching the enum member.
                // "PowerUnbalanced" does not match and falls to the default.
                case "PowerUnBalanced":
                    mSystemClassification = MEPSystemClassification.PowerUnBalanced;
                    break;
                case "Recirculation":
                    mSystemClassification = MEPSystemClassification.Recirculation;
                    break;
                case "ReturnAir":
                    mSystemClassification = MEPSystemClassification.ReturnAir;
                    break;
                case "ReturnHydronic":
                    mSystemClassification = MEPSystemClassification.ReturnHydronic;
                    break;
                case "Sanitary":
                    mSystemClassification = MEPSystemClassification.Sanitary;
                    break;
                case "Security":
                    mSystemClassification = MEPSystemClassification.Security;
                    break;
                case "Storm":
                    mSystemClassification = MEPSystemClassification.Storm;
                    break;
                case "SupplyAir":
                    mSystemClassification = MEPSystemClassification.SupplyAir;
                    break;
                case "SupplyHydronic":
                    mSystemClassification = MEPSystemClassification.SupplyHydronic;
                    break;
                case "SwitchTopology":
                    mSystemClassification = MEPSystemClassification.SwitchTopology;
                    break;
                case "Telephone":
                    mSystemClassification = MEPSystemClassification.Telephone;
                    break;
                // The explicit name "UndefinedSystemClassification" and any unrecognized string
                // yield the same value. The result cannot tell a bad name from one that is meant
                // to be undefined.
                case "UndefinedSystemClassification":
                    mSystemClassification = MEPSystemClassification.UndefinedSystemClassification;
                    break;
                case "Vent":
                    mSystemClassification = MEPSystemClassification.Vent;
                    break;
                // Null input lands here too, since a switch on a null string matches no case
                // label, so the method never throws on null.
                default:
                    mSystemClassification = MEPSystemClassification.UndefinedSystemClassification;
                    break;
            }
            // Callers comparing the result should read UndefinedSystemClassification as meaning
            // either "undefined" or "name not recognized".
            return mSystemClassification;
        }


        /// <summary>
        /// 测量点到某个族实例的距离
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static double GetPointToFamilyInstance(FamilyInstance fi, XYZ point)
        {
            // Requires a point-based instance. For a line-based family the Location is a
            // LocationCurve, the as-cast yields null, and reading Point throws
            // NullReferenceException. The distance is the straight 3D line from the insertion
            // point, in Revit internal units (feet). For example, a point 3 ft east and 4 ft north
            // at the same elevation gives 5.0.
            double dis = (fi.Location as LocationPoint).Point.DistanceTo(point);

            // Measures only to the instance's location point, not to its geometry or bounding box,
            // so a point touching a large family can still be far from the result's zero.
            return dis;
        }

        /// <summary>
        /// 取得元素的连接件
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static Connector GetElementConnector(Element elem)
        {
            // Used only inside the FamilyInstance branch. Elements of other kinds, such as pipes
            // or ducts, which are not family instances, skip it and get null.
            ConnectorSetIterator connectorSetIterator = null;
            Connector val2 = null;
            if (elem is FamilyInstance)
            {
                // The null-conditional guard covers both a missing MEPModel and a missing
                // ConnectorManager, returning null in either case instead of throwing.
                if ((elem as FamilyInstance).MEPModel?.ConnectorManager == null)
                {
                    return null;
                }
                // ForwardIterator walks the connector set in Revit's own order. "First" in this
                // method means first in that order, not first by position or connector id.
                connectorSetIterator = (elem as FamilyInstance).MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (connectorSetIterator.MoveNext())
                {
                    Connector val = (connectorSetIterator.Current as Connector);
                    // The as-cast skips any item that is not a Connector. The first real connector
                    // ends the loop whatever its domain, direction or connection state.
                    if (val != null)
                    {
                        val2 = val;
                        break;
                    }
                }
            }
            // Null when the element is not a FamilyInstance or has no connectors. Otherwise it is
            // the first connector found.
            return val2;
        }

        /// <summary>
        /// Returns the first connector of the given domain whose flow direction is Out, in
        /// iteration order, or null if none qualifies or the element is not a FamilyInstance.
        /// </summary>
        public static Connector GetElementOutConnector(Element elem, Domain domain)
        {
            ConnectorSetIterator connectorSetIterator = null;
            Connector val2 = null;
            if (elem is FamilyInstance)
            {
                // Unlike the single-parameter GetElementConnector, MEPModel is read here without a
                // null check, so the instance must have an MEP model. Only a null ConnectorManager
                // is turned into a null result.
                ConnectorManager mEPModel = (elem as FamilyInstance).MEPModel.ConnectorManager;
                if (mEPModel == null)
                {
                    return null;
                }
                // Iterates in Revit's connector set order. If two connectors both qualify, the one
                // Revit lists first is returned and the other is never examined.
                connectorSetIterator = mEPModel.Connectors.ForwardIterator();
                while (connectorSetIterator.MoveNext())
                {
                    Connector val = (connectorSetIterator.Current as Connector);
                    // All three conditions must hold, and connectors with Direction In or
                    // Bidirectional are skipped. For example, with domain DomainPiping and
                    // connectors (Piping, In), (Hvac, Out), (Piping, Out), the third is returned;
                    // a family whose piping connectors are all Bidirectional gives null.
                    if (val != null && domain == val.Domain && val.Direction == FlowDirectionType.Out)
                    {
                        val2 = val;
                        break;
                    }
                }
            }
            return val2;
        }

        /// <summary>
        /// 取得指定域的连接件
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static Connector GetElementConnector(Domain domain, Element elem)
        {
            // Overload told apart from GetElementConnector(Element) by its leading Domain
            // parameter. GetElementOutConnector and GetElementInConnector take the element first
            // instead, so argument order differs between these helpers.
            ConnectorSetIterator connectorSetIterator = null;
            Connector val2 = null;
            if (elem is FamilyInstance)
            {
                // Here too MEPModel must be non-null; only a null ConnectorManager is turned into
                // a null result.
                ConnectorManager mEPModel = (elem as FamilyInstance).MEPModel.ConnectorManager;
                if (mEPModel == null)
                {
                    return null;
                }
                connectorSetIterator = mEPModel.Connectors.ForwardIterator();
                while (connectorSetIterator.MoveNext())
                {
                    Connector val = (connectorSetIterator.Current as Connector);
                    // Only the domain is tested; direction and connection state are ignored. The
                    // first connector in iteration order with that domain is returned, whether it
                    // is In, Out, Bidirectional or already connected.
                    if (val != null && domain == val.Domain)
                    {
                        val2 = val;
                        break;
                    }
                }
            }
            return val2;
        }

        /// <summary>
        /// 设置族实例的注释用途参数
        /// </summary>
        /// <param name="fInstance"></param>
        /// <param name="beUse"></param>

        public static bool SetAnnotationProportation(FamilyInstance fInstance, bool beUse)
        {
            // Returns false rather than throwing for a null instance, a missing parameter or a
            // read-only one. A false result therefore does not say which of these happened, or
            // whether Set itself failed.
            if (fInstance == null)
            {
                return false;
            }
            // Reads SCHEDULE_ANNOTATION_USAGE as a built-in parameter of the instance. Families
            // that do not carry it yield null, and the method reports false without changing
            // anything.
            Parameter parameter = fInstance.GetParameter(BuiltInParameter.SCHEDULE_ANNOTATION_USAGE);
            if (parameter == null || parameter.IsReadOnly)
            {
                return false;
            }
            // The value is written as an integer: 1 when beUse is true and 0 otherwise.
            int intPrt = 0;
            if (beUse)
            {
                intPrt = 1;
            }
            // Parameter.Set modifies the model, so Revit requires an open transaction around this
            // call. Its bool result, true when the value was accepted, is passed straight back to
            // the caller.
            return parameter.Set(intPrt);

        }

        /// <summary>
        /// Mirror of GetElementOutConnector for Direction In. Unlike that method, it guards
        /// MEPModel with the null-conditional operator, so an instance without an MEP model returns
        /// null here instead of throwing.
        /// </summary>
        public static Connector GetElementInConnector(Element elem, Domain domain)
        {
            ConnectorSetIterator connectorSetIterator = null;
            Connector val2 = null;
            if (elem is FamilyInstance)
            {
                if ((elem as FamilyInstance).MEPModel?.ConnectorManager == null)
                {
                    return null;
                }
                connectorSetIterator = (elem as FamilyInstance).MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (connectorSetIterator.MoveNext())
                {
                    Connector val = (connectorSetIterator.Current as Connector);
                    // All three conditions must match. For example, with domain DomainHvac and
                    // connectors (Hvac, Out), (Hvac, In), (Hvac, In), the second is returned; if
                    // every Hvac connector is Bidirectional, the result is null.
                    if (val != null && domain == val.Domain && val.Direction == FlowDirectionType.In)
                    {
                        val2 = val;
                        break;
                    }
                }
            }
            return val2;
        }


        /// <summary>
        /// 取得未连接的管道连接件(不是其它的连接件)
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static Connector GetElementUnConnector(Element elem)
        {

            // Ignores domain and direction. The only test is whether anything is attached to the
            // connector, so a duct, pipe or electrical open end may be returned alike.
            ConnectorSetIterator connectorSetIterator = null;
            Connector val2 = null;
            if (elem is FamilyInstance)
            {
                if ((elem as FamilyInstance).MEPModel?.ConnectorManager == null)
                {
                    return null;
                }
                connectorSetIterator = (elem as FamilyInstance).MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (connectorSetIterator.MoveNext())
                {
                    Connector val = (connectorSetIterator.Current as Connector);
                    // IsConnected is true once the connector is joined to another connector. The
                    // first open connector in iteration order ends the loop, and a fully connected
                    // instance gives null.
                    if (val != null && !val.IsConnected)
                    {
                        val2 = val;
                        break;
                    }
                }
            }
            return val2;
        }

        /// <summary>
        /// 取得相对最低处的未连接的管道连接件(不是其它的连接件)
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static Connector GetElementRelDownUnConnector(Element elem)
        {

            ConnectorSetIterator connectorSetIterator = null;
            Connector val2 = null;
            // Starts at Double.MaxValue so the first unconnected connector always passes the
            // height test and becomes the initial candidate.
            double minZ = Double.MaxValue;
            if (elem is FamilyInstance)
            {
                if ((elem as FamilyInstance).MEPModel?.ConnectorManager == null)
                {
                    return null;
                }
                connectorSetIterator = (elem as FamilyInstance).MEPModel.ConnectorManager.Connectors.ForwardIterator();
                // No break in this loop: every connector is visited so the lowest can be found.
                // The other connector methods here stop at their first match.
                while (connectorSetIterator.MoveNext())
                {
                    Connector val = (connectorSetIterator.Current as Connector);
                    // Compares Origin.Z in model coordinates only, ignoring X and Y. Because the
                    // test is >=, ties go to the later connector. With unconnected connectors at Z
                    // 2.0, 0.5 and 0.5, minZ becomes 2.0, then 0.5, and the third replaces the
                    // second at equal height, so the third is returned. Connected connectors are
                    // skipped even when they are lower.
                    if (val != null && !val.IsConnected && minZ >= val.Origin.Z)
                    {
                        minZ = val.Origin.Z;
                        val2 = val;
                    }
                }
            }
            // Null when the element is not a FamilyInstance, has no connector manager, or has no
            // unconnected connector. Otherwise it is the lowest open connector, with ties resolved
            // as above.
            return val2;
        }

    }
}

/*
 * Maps lookup type names to SQL text stored in a resource class, runs those queries, and turns
 * each result row into display and value pairs for pick lists. There are two maps. GetLookupFor
 * and GetFilteredLookupForOtherRefRec read the instance map and cache their rows in the shared
 * DataStore.Current. GetFilteredLookupFor queries the static map on every call and reads a third
 * Criteria column. Other methods run SQL supplied by the caller: two of them cache under the
 * lower-cased query text, and one clears the whole store before it refills it. The DataTable and
 * TableRow helpers read through DataContext.Current, or run plain query text, without any caching.
 */
namespace telviRo.Data.Gateways
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using telviRo.Application;
    using telviRo.Data.Gateways.Interfaces;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Cache;
    using telviRo.Framework.Data.SqlCE;

    /// <summary>
    /// LookupGateway represents gateway to get the data related to lookup
    /// </summary>
    internal class LookupGateway : ILookupGateway
    {
        /// <summary>
        /// Holds the queries info for lookup reference
        /// </summary>
        private Dictionary<string, string> rdlLookupQueries = new Dictionary<string, string>()
        {
            { Application.LookupStringDeclarations.WEIGHTTYPE.ToLower(), LookupQueriesResource.WeightType },
            { Application.LookupStringDeclarations.Suffix.ToLower(), LookupQueriesResource.Suffix },
            { Application.LookupStringDeclarations.Race.ToLower(), LookupQueriesResource.Race },
            { Application.LookupStringDeclarations.Gender.ToLower(), LookupQueriesResource.Gender },
            { Application.LookupStringDeclarations.DNR.ToLower(), LookupQueriesResource.DNR },
            { Application.LookupStringDeclarations.SUBSCRIBER, LookupQueriesResource.SUBSCRIBER },
            { Application.LookupStringDeclarations.PHONENUMBERTYPE, LookupQueriesResource.PHONENUMBERTYPE },
            { Application.LookupStringDeclarations.ECGTYPE, LookupQueriesResource.ECGTYPE },
            { Application.LookupStringDeclarations.Country.ToLower(), LookupQueriesResource.Country },
            { Application.LookupStringDeclarations.BLOODTYPE.ToLower(), LookupQueriesResource.BloodType },
            { Application.LookupStringDeclarations.BarriersToCare.ToLower(), LookupQueriesResource.BarriersToCare },
            { Application.LookupStringDeclarations.AgeType.ToLower(), LookupQueriesResource.AgeType },
            { Application.LookupStringDeclarations.State.ToLower(), LookupQueriesResource.State },
            { Application.LookupStringDeclarations.RELATIONSHIP.ToLower(), LookupQueriesResource.RELATIONSHIP },
            { "County".ToLower(), LookupQueriesResource.County },
            { Application.LookupStringDeclarations.PROTOCOL, LookupQueriesResource.PROTOCOL },
            { Application.LookupStringDeclarations.RHYTHM, LookupQueriesResource.RHYTHM },
            { Application.LookupStringDeclarations.REGULARITY, LookupQueriesResource.REGULARITY },
            { Application.LookupStringDeclarations.BPMETHOD, LookupQueriesResource.BPMETHOD },
            { Application.LookupStringDeclarations.EFFORT, LookupQueriesResource.EFFORT },
            { Application.LookupStringDeclarations.GCSEABOVE, LookupQueriesResource.GCSEABOVEAGE },
            { Application.LookupStringDeclarations.GCSEBELOW, LookupQueriesResource.GCSEBELOW },
            { Application.LookupStringDeclarations.GCSMABOVE, LookupQueriesResource.GCSMABOVE },
            { Application.LookupStringDeclarations.GCSMBELOW, LookupQueriesResource.GCSMBELOW },
            { Application.LookupStringDeclarations.GCSVABOVE, LookupQueriesResource.GCSVABOVE },
            { Application.LookupStringDeclarations.GCSVBELOW, LookupQueriesResource.GCSVBELOW },
            { Application.LookupStringDeclarations.QUALIFIER, LookupQueriesResource.QUALIFIER },
            { Application.LookupStringDeclarations.TEMPMETHOD, LookupQueriesResource.TEMPMETHOD },
            { Application.LookupStringDeclarations.LOC, LookupQueriesResource.LOC },
            { Application.LookupStringDeclarations.SUCCESSFUL, LookupQueriesResource.SUCCESSFUL },
            { Application.LookupStringDeclarations.BILLINGPRIORITY, LookupQueriesResource.BILLINGPRIORITY },
            { Application.LookupStringDeclarations.RESPONSE, LookupQueriesResource.RESPONSE },
            { Application.LookupStringDeclarations.COMPLICATIONS, LookupQueriesResource.COMPLICATIONS },
            { Application.LookupStringDeclarations.VIA, LookupQueriesResource.VIA },
            { Application.LookupStringDeclarations.AIRWAYPROCODE, LookupQueriesResource.AIRWAYPROCODE },
            { Application.LookupStringDeclarations.CARDIACPROCODE, LookupQueriesResource.CARDIACPROCODE },
            { Application.LookupStringDeclarations.CBPROCODE, LookupQueriesResource.CBPROCODE },
            { Application.LookupStringDeclarations.CRITICALCRPROCODE, LookupQueriesResource.CRITICALCRPROCODE },
            { Application.LookupStringDeclarations.DRAINPROCODE, LookupQueriesResource.DRAINPROCODE },
            { Application.LookupStringDeclarations.EXTRICTIONPROCODE, LookupQueriesResource.EXTRICTIONPROCODE },
            { Application.LookupStringDeclarations.HOSPNOTIPROCODE, LookupQueriesResource.HOSPNOTIPROCODE },
            { Application.LookupStringDeclarations.IMMOBILIZATIONPROCODE, LookupQueriesResource.IMMOBILIZATIONPROCODE },
            { Application.LookupStringDeclarations.IVPROCODE, LookupQueriesResource.IVPROCODE },
            { Application.LookupStringDeclarations.INTUBATIONPROCODE, LookupQueriesResource.INTUBATIONPROCODE },
            { Application.LookupStringDeclarations.LABPRCODE, LookupQueriesResource.LABPRCODE },
            { Application.LookupStringDeclarations.MEDPRCODE, LookupQueriesResource.MEDPRCODE },
            { Application.LookupStringDeclarations.OPERATIONPROCODE, LookupQueriesResource.OPERATIONPROCODE },
            { Application.LookupStringDeclarations.VENTPROCODE, LookupQueriesResource.VENTPROCODE },
            { Application.LookupStringDeclarations.WOUNDCAREPROCODE, LookupQueriesResource.WOUNDCAREPROCODE },
            { Application.LookupStringDeclarations.MEDICATIONPROCODE, LookupQueriesResource.MEDICATIONPROCODE },
            { Application.LookupStringDeclarations.TITRATEPROCODE, LookupQueriesResource.TITRATEPROCODE },
            { Application.LookupStringDeclarations.RESCUEPROCODE, LookupQueriesResource.RESCUEPROCODE },
            { Application.LookupStringDeclarations.LEAD, LookupQueriesResource.LEAD },
            { Application.LookupStringDeclarations.CARDIACCPRTYPE, LookupQueriesResource.CARDIACCPRTYPE },
            { Application.LookupStringDeclarations.CARDIACCARDIOVERSIONTYPE, LookupQueriesResource.CARDIACCARDIOVERSIONTYPE },
            { Application.LookupStringDeclarations.DEFIBTYPE, LookupQueriesResource.DEFIBTYPE },
            { Application.LookupStringDeclarations.HR, LookupQueriesResource.HR },
            { Application.LookupStringDeclarations.PACINGMODE, LookupQueriesResource.PACINGMODE },
            { Application.LookupStringDeclarations.COMPRESSIONRATE, LookupQueriesResource.COMPRESSIONRATE },
            { Application.LookupStringDeclarations.CHILDBIRTHACTION, LookupQueriesResource.CHILDBIRTHACTION },
            { Application.LookupStringDeclarations.DRAINACTION, LookupQueriesResource.DRAINACTION },
            { Application.LookupStringDeclarations.DRAINSIZEUNITS, LookupQueriesResource.DRAINSIZEUNITS },
            { Application.LookupStringDeclarations.DRAINSUCTION, LookupQueriesResource.DRAINSUCTION },
            { Application.LookupStringDeclarations.DRAINSIDE, LookupQueriesResource.DRAINSIDE },
            { Application.LookupStringDeclarations.IVSITE, LookupQueriesResource.IVSITE },
            { Application.LookupStringDeclarations.IVTYPE, LookupQueriesResource.IVTYPE },
            { Application.LookupStringDeclarations.MEDICATION, LookupQueriesResource.MEDICATION },
            { Application.LookupStringDeclarations.MEDICATIONUNIT, LookupQueriesResource.MEDICATIONUNIT },
            { Application.LookupStringDeclarations.MEDICATIONROUTE, LookupQueriesResource.MEDICATIONROUTE },
            { Application.LookupStringDeclarations.AIRWAYACTION, LookupQueriesResource.AIRWAYACTION },
            { Application.LookupStringDeclarations.CARDIACACTION, LookupQueriesResource.CARDIACACTION },
            { Application.LookupStringDeclarations.CARDIACENERGYSETTINGFOR18ANDBELOW, LookupQueriesResource.CARDIACENERGYSETTINGFOR18ANDBELOW },
            { Application.LookupStringDeclarations.CARDIACENERGYSETTINGBETWEEN12AND17, LookupQueriesResource.CARDIACENERGYSETTINGBETWEEN12AND17 },
            { Application.LookupStringDeclarations.CARDIACENERGYSETTINGBETWEEN2AND11, LookupQueriesResource.CARDIACENERGYSETTINGBETWEEN2AND11 },
            { Application.LookupStringDeclarations.CARDIACENERGYSETTINGFOR2ANDBELOW, LookupQueriesResource.CARDIACENERGYSETTINGFOR2ANDBELOW },
            { Application.LookupStringDeclarations.CARDIACENERGYSETTINGFORINTERNALPACING, LookupQueriesResource.CARDIACENERGYSETTINGFORINTERNALPACING },
            { Application.LookupStringDeclarations.CARDIACENERGYSETTINGFOREXTERNALPACING, LookupQueriesResource.CARDIACENERGYSETTINGFOREXTERNALPACING },
            { Application.LookupStringDeclarations.CARDIACMECHANICALCPRTYPE, LookupQueriesResource.CARDIACMECHANICALCPRTYPE },
            { Application.LookupStringDeclarations.CHILDBIRTHVARIABILITY, LookupQueriesResource.CHILDBIRTHVARIABILITY },
            { Application.LookupStringDeclarations.CHILDBIRTHUCSTRENGTH, LookupQueriesResource.CHILDBIRTHUCSTRENGTH },
            { Application.LookupStringDeclarations.CHILDBIRTHDTR, LookupQueriesResource.CHILDBIRTHDTR },
            { Application.LookupStringDeclarations.ALERTTYPE, LookupQueriesResource.ALERTTYPE },
            { Application.LookupStringDeclarations.MDCONSULTMETHOD, LookupQueriesResource.MDCONSULTMETHOD },
            { Application.LookupStringDeclarations.MD, LookupQueriesResource.MD },
            { Application.LookupStringDeclarations.SECUREDVIA, LookupQueriesResource.SECUREDVIA },
            { Application.LookupStringDeclarations.CUFFFILLQTY, LookupQueriesResource.CUFFFILLQTY },
            { Application.LookupStringDeclarations.STYLET, LookupQueriesResource.STYLET },
            { Application.LookupStringDeclarations.VERIFICATION, LookupQueriesResource.VERIFICATION },
            { Application.LookupStringDeclarations.LARYGNGOSCOPBLADE, LookupQueriesResource.LARYGNGOSCOPBLADE },
            { Application.LookupStringDeclarations.POTENTIALREG, LookupQueriesResource.POTENTIALREG },
            { Application.LookupStringDeclarations.FACILITY, LookupQueriesResource.FACILITY },
            { Application.LookupStringDeclarations.MEDICATIONCOMPLICATION, LookupQueriesResource.MEDICATIONCOMPLICATION },
            { Application.LookupStringDeclarations.ACCELERATIONS, LookupQueriesResource.ACCELERATIONS },
            { Application.LookupStringDeclarations.DECELERATIONS, LookupQueriesResource.DECELERATIONS },
            { Application.LookupStringDeclarations.BACKGROUNDIMAGE, LookupQueriesResource.BackgroundImage },
            { Application.LookupStringDeclarations.ONSETUNITS, LookupQueriesResource.ONSETUNITS },
            { Application.LookupStringDeclarations.IMMOBSITE, LookupQueriesResource.IMMOBSITE },
            { Application.LookupStringDeclarations.IMMOBASSESSMENT, LookupQueriesResource.IMMOBASSESSMENT },
            { Application.LookupStringDeclarations.IMMOBACTIONS, LookupQueriesResource.IMMOBACTIONS },
            { Application.LookupStringDeclarations.RESCUETYPES, LookupQueriesResource.RESCUETYPES },
            { Application.LookupStringDeclarations.HYDRAULICS, LookupQueriesResource.HYDRAULICS },
            { Application.LookupStringDeclarations.RESCUETOOLS, LookupQueriesResource.RESCUETOOLS },
            { Application.LookupStringDeclarations.RESCUEREHABS, LookupQueriesResource.RESCUEREHABS },
            { Application.LookupStringDeclarations.RESCUEACTIVATIONS, LookupQueriesResource.RESCUEACTIVATIONS },
            { Application.LookupStringDeclarations.TITRATEROUTE, LookupQueriesResource.TITRATEROUTE },
            { Application.LookupStringDeclarations.VENTMODE, LookupQueriesResource.VENTMODE },
            { Application.LookupStringDeclarations.SKINASSESSMENT, LookupQueriesResource.SKINASSESSMENT },
            { Application.LookupStringDeclarations.GENERALEXTREMITIES, LookupQueriesResource.GENERALEXTREMITIES },
            { Application.LookupStringDeclarations.YESNO, LookupQueriesResource.YESNO },
            { Application.LookupStringDeclarations.WOUNDCARESITE, LookupQueriesResource.WOUNDCARESITE },
            { Application.LookupStringDeclarations.WOUNDCAREACTION, LookupQueriesResource.WOUNDCAREACTION },
            { Application.LookupStringDeclarations.INTUBATIONMETHOD, LookupQueriesResource.INTUBATIONMETHOD },
            { Application.LookupStringDeclarations.IMMUNIZATIONTYPE, LookupQueriesResource.IMMUNIZATIONTYPE },
            { Application.LookupStringDeclarations.IMMUNIZATIONSTATUS, LookupQueriesResource.IMMUNIZATIONSTATUS },
            { Application.LookupStringDeclarations.PHYSICIANTYPE, LookupQueriesResource.PHYSICIANTYPE },
            { Application.LookupStringDeclarations.INDUSTRY, LookupQueriesResource.INDUSTRY },
            { Application.LookupStringDeclarations.OCCUPATION, LookupQueriesResource.OCCUPATION },
            { Application.LookupStringDeclarations.STATEEMPLOYEE, LookupQueriesResource.STATEEMPLOYEE },
            { Application.LookupStringDeclarations.PRMODES, LookupQueriesResource.PRMODES },
            { Application.LookupStringDeclarations.HOSPITALSREFERRING, LookupQueriesResource.HOSPITALSREFERRING },
            { Application.LookupStringDeclarations.REFMD, LookupQueriesResource.REFMD },
            { Application.LookupStringDeclarations.SCENEGRID, LookupQueriesResource.SCENEGRID },
            { Application.LookupStringDeclarations.HOSPITALUNIT, LookupQueriesResource.HOSPITALUNIT },
            { Application.LookupStringDeclarations.HOSPITALCOUNTY, LookupQueriesResource.HOSPITALCOUNTY },
            { Application.LookupStringDeclarations.HOSPITALSTATE, LookupQueriesResource.HOSPITALSTATE },
            { Application.LookupStringDeclarations.HOSPITALCITY, LookupQueriesResource.HOSPITALCITY },
            { Application.LookupStringDeclarations.HOSPITALSRECEIVING, LookupQueriesResource.HOSPITALSRECEIVING },
            { Application.LookupStringDeclarations.DESTBASIS, LookupQueriesResource.DESTBASIS },
            { Application.LookupStringDeclarations.HOSPITALCOUNTYWITHSTATE, LookupQueriesResource.HOSPITALCOUNTYWITHSTATE },
            { Application.LookupStringDeclarations.NEONATALBLOODTYPE, LookupQueriesResource.NEONATALBLOODTYPE },
            { Application.LookupStringDeclarations.NEONATALDELIVERYTYPE, LookupQueriesResource.NEONATALDELIVERYTYPE },
            { Application.LookupStringDeclarations.NEONATALFATALHR, LookupQueriesResource.NEONATALFATALHR },
            { Application.LookupStringDeclarations.DELIVERYPRESENTATION, LookupQueriesResource.DELIVERYPRESENTATION },
            { Application.LookupStringDeclarations.MATERNALDISEASE, LookupQueriesResource.MATERNALDISEASE },
            { Application.LookupStringDeclarations.NEONATALCOMPLICATION, LookupQueriesResource.NEONATALCOMPLICATION },
            { Application.LookupStringDeclarations.NEOTOCOLYTICS, LookupQueriesResource.NEOTOCOLYTICS },
            { Application.LookupStringDeclarations.NEOMEMBRANES, LookupQueriesResource.NEOMEMBRANES },
            { Application.LookupStringDeclarations.NEOEYECARE, LookupQueriesResource.NEOEYECARE },
            { Application.LookupStringDeclarations.EMSNAMEREF, LookupQueriesResource.EMSNAMEREF },
            { Application.LookupStringDeclarations.EMSNAMEREC, LookupQueriesResource.EMSNAMEREC },
            { Application.LookupStringDeclarations.ALLSTATE, LookupQueriesResource.ALLSTATE },
            { Application.LookupStringDeclarations.RECALLSTATE, LookupQueriesResource.RECALLSTATE },
            { Application.LookupStringDeclarations.CANADAALLSTATE, LookupQueriesResource.CANADAALLSTATE },
            { Application.LookupStringDeclarations.OTHERREFERRINGNAME, LookupQueriesResource.OTHERREFERRINGNAME },
            { Application.LookupStringDeclarations.OTHERRECEIIVINGNAME, LookupQueriesResource.OTHERRECEIIVINGNAME },
            { Application.LookupStringDeclarations.OTHERLOCATION, LookupQueriesResource.OTHERLOCATION },
            { Application.LookupStringDeclarations.NPP, LookupQueriesResource.NPP },
            { Application.LookupStringDeclarations.CONSENT, LookupQueriesResource.CONSENT },
            { Application.LookupStringDeclarations.BILLPAYORS, LookupQueriesResource.BILLPAYORS },
            { Application.LookupStringDeclarations.CRITICALACTION, LookupQueriesResource.CRITICALACTION },
            { Application.LookupStringDeclarations.MDC_QUICK, LookupQueriesResource.MDC_QUICK },
            { Application.LookupStringDeclarations.TASK, LookupQueriesResource.TASK },
            { Application.LookupStringDeclarations.TRANSDUCER, LookupQueriesResource.TRANSDUCER },
            { Application.LookupStringDeclarations.TRIGGER, LookupQueriesResource.TRIGGER },
            { Application.LookupStringDeclarations.IABPFREQUENCY, LookupQueriesResource.IABPFREQUENCY },
            { Application.LookupStringDeclarations.GASLEAKALARM, LookupQueriesResource.GASLEAKALARM },
            { Application.LookupStringDeclarations.IABPTIMING, LookupQueriesResource.IABPTIMING },
            { Application.LookupStringDeclarations.INSERTIONSITE, LookupQueriesResource.INSERTIONSITE },
            { Application.LookupStringDeclarations.YESNONA, LookupQueriesResource.YESNONA },
            { Application.LookupStringDeclarations.ATTACHMENTCATEGORY, LookupQueriesResource.ATTACHMENTCATEGORY },
            { Application.LookupStringDeclarations.OPERATIONTIMEOUT, LookupQueriesResource.OPERATIONTIMEOUT },
            { Application.LookupStringDeclarations.OPERATIONWEIGHTTYPE, LookupQueriesResource.OPERATIONWEIGHTTYPE },
            { Application.LookupStringDeclarations.FORMS, LookupQueriesResource.FORMS },
            { Application.LookupStringDeclarations.PDFFORM, LookupQueriesResource.PDFFORM },
            { Application.LookupStringDeclarations.PROTOCOLBUTTONTYPES, LookupQueriesResource.PROTOCOLBUTTONTYPES },
            { Application.LookupStringDeclarations.SUCTIONCHESTTUBE, LookupQueriesResource.SUCTIONCHESTTUBE },
            { Application.LookupStringDeclarations.PERFORMEDBY, LookupQueriesResource.PERFORMEDBY },
            { Application.LookupStringDeclarations.OUTCOME, LookupQueriesResource.OUTCOME },
            { Application.LookupStringDeclarations.DOSEUNIT, LookupQueriesResource.DOSEUNIT },
            { Application.LookupStringDeclarations.IVOTHERROUTE, LookupQueriesResource.IVOTHERROUTE },
            { Application.LookupStringDeclarations.OTHERROUTE, LookupQueriesResource.OTHERROUTE },
            { Application.LookupStringDeclarations.ALLCITYFROMTB_PRCITY, LookupQueriesResource.ALLCITYFROMTB_PRCITY },
            { Application.LookupStringDeclarations.PRIMARYPAYMETHOD, LookupQueriesResource.PRIMARYPAYMETHOD },
            { Application.LookupStringDeclarations.TRIAGECOLOR, LookupQueriesResource.TRIAGECOLOR },
            { Application.LookupStringDeclarations.RESIDENT, LookupQueriesResource.RESIDENT },
            { Application.LookupStringDeclarations.BILLINGSIGAUTHORIZATION, LookupQueriesResource.BILLINGSIGAUTHORIZATION },
            { Application.LookupStringDeclarations.BILLINGSIGSOURCE, LookupQueriesResource.BILLINGSIGSOURCE },
            { Application.LookupStringDeclarations.AUTHORIZEDREPRESENTATIVE, LookupQueriesResource.AUTHORIZEDREPRESENTATIVE },
            { Application.LookupStringDeclarations.HRMETHOD, LookupQueriesResource.HRMETHOD },
            { Application.LookupStringDeclarations.ECGMETHOD, LookupQueriesResource.ECGMETHOD },
            { Application.LookupStringDeclarations.REFMODEDESC, LookupQueriesResource.REFMODEDESC },
            { Application.LookupStringDeclarations.TRANSPORTMODEDESCR, LookupQueriesResource.TRANSPORTMODEDESCR },
            { Application.LookupStringDeclarations.DESIGNATION, LookupQueriesResource.DESIGNATION },
            { Application.LookupStringDeclarations.PCSPROVIDER, LookupQueriesResource.PCSPROVIDER },
            { Application.LookupStringDeclarations.PCSREASON, LookupQueriesResource.PCSREASON },
            { Application.LookupStringDeclarations.INDICATION, LookupQueriesResource.INDICATION },
            { Application.LookupStringDeclarations.REASONFAIL, LookupQueriesResource.REASONFAIL },
            { Application.LookupStringDeclarations.VEHICALBODYTYPE, LookupQueriesResource.VEHICALBODYTYPE },
            { Application.LookupStringDeclarations.VEHICALMFG, LookupQueriesResource.VEHICALMFG },
            { Application.LookupStringDeclarations.VEHICALMAKE, LookupQueriesResource.VEHICALMAKE },
            { Application.LookupStringDeclarations.VEHICALMODEL, LookupQueriesResource.VEHICALMODEL },
            { Application.LookupStringDeclarations.MULTIPLEIMPACT, LookupQueriesResource.MULTIPLEIMPACT },
            { Application.LookupStringDeclarations.HIGHPROBINJ, LookupQueriesResource.HIGHPROBINJ },
            { Application.LookupStringDeclarations.PHONETYPE, LookupQueriesResource.PHONETYPE },
            { Application.LookupStringDeclarations.MEASUREDIN, LookupQueriesResource.MEASUREDIN },
            { Application.LookupStringDeclarations.SEATLOCATION, LookupQueriesResource.SEATLOCATION },
            { Application.LookupStringDeclarations.ACCESS, LookupQueriesResource.ACCESS },
            { Application.LookupStringDeclarations.ALSASSESSMENT, LookupQueriesResource.ALSASSESSMENT },
            { Application.LookupStringDeclarations.ANATOMICLOCATION, LookupQueriesResource.ANATOMICLOCATION },
            { Application.LookupStringDeclarations.DURATIONOFCOMPLAINT, LookupQueriesResource.DURATIONOFCOMPLAINT },
            { Application.LookupStringDeclarations.DURATIONOFCOMPLAINTSECUNITS, LookupQueriesResource.DURATIONOFCOMPLAINTSECUNITS },
            { Application.LookupStringDeclarations.DISPINSTRUCT, LookupQueriesResource.DISPINSTRUCT },
            { Application.LookupStringDeclarations.COMPLAINTDURUNIT, LookupQueriesResource.COMPLAINTDURUNIT },
            { Application.LookupStringDeclarations.COMPLICATIONAIRWAYINTUBATION, LookupQueriesResource.COMPLICATIONAIRWAYINTUBATION },
            { Application.LookupStringDeclarations.COUNTRYREC, LookupQueriesResource.COUNTRYREC },
            { Application.LookupStringDeclarations.COUNTRYREF, LookupQueriesResource.COUNTRYREF },
            { Application.LookupStringDeclarations.IMMOBILIZATIONACTION, LookupQueriesResource.IMMOBILIZATIONACTION },
            { Application.LookupStringDeclarations.PRENATALCARE, LookupQueriesResource.PRENATALCARE },
            { Application.LookupStringDeclarations.COLOSTOMY, LookupQueriesResource.COLOSTOMY },
            { Application.LookupStringDeclarations.ILEOSTOMY, LookupQueriesResource.ILEOSTOMY },
            { Application.LookupStringDeclarations.CSFCOLOR, LookupQueriesResource.CSFCOLOR },
            { Application.LookupStringDeclarations.HEMATURIA, LookupQueriesResource.HEMATURIA },
            { Application.LookupStringDeclarations.SUCTION, LookupQueriesResource.SUCTION },
            { Application.LookupStringDeclarations.FOLEYCOLOR, LookupQueriesResource.FOLEYCOLOR },
            { Application.LookupStringDeclarations.BREATHTYPE, LookupQueriesResource.BREATHTYPE },
            { Application.LookupStringDeclarations.EXTERNALREPORTTYPE, LookupQueriesResource.EXTERNALREPORTTYPE },
            { Application.LookupStringDeclarations.DISPOSITION, LookupQueriesResource.DISPOSITION },
            { Application.LookupStringDeclarations.PRIMARYCAUSEINJURY, LookupQueriesResource.PRIMARYCAUSEINJURY },
            { Application.LookupStringDeclarations.HOSPUPDATEPROCEURES, LookupQueriesResource.HOSPUPDATEPROCEURES },
            { Application.LookupStringDeclarations.HOSPDISPOSITION, LookupQueriesResource.HOSPDISPOSITION },
            { Application.LookupStringDeclarations.HOSPOUTCOME, LookupQueriesResource.HOSPOUTCOME },
            { Application.LookupStringDeclarations.HOSPPROCEURES, LookupQueriesResource.HOSPPROCEURES },
            { Application.LookupStringDeclarations.NEUROOUTCOME, LookupQueriesResource.NEUROOUTCOME },
            { Application.LookupStringDeclarations.ICD9CODE, LookupQueriesResource.ICD9CODE },
            { Application.LookupStringDeclarations.OHIOTRIAGE, LookupQueriesResource.OHIOTRIAGE },
            { Application.LookupStringDeclarations.ILRESOURCE, LookupQueriesResource.ILRESOURCE },
            { Application.LookupStringDeclarations.HRPERTINENT, LookupQueriesResource.HRPERTINENT },
            { Application.LookupStringDeclarations.RHYTHEMPERTINENT, LookupQueriesResource.RHYTHEMPERTINENT },
            { Application.LookupStringDeclarations.SAO2PERTINENT, LookupQueriesResource.SAO2PERTINENT },
            { Application.LookupStringDeclarations.ETCO2PERTINENT, LookupQueriesResource.ETCO2PERTINENT },
            { Application.LookupStringDeclarations.RESPPERTINENT, LookupQueriesResource.RESPPERTINENT },
            { Application.LookupStringDeclarations.GLUPERTINENT, LookupQueriesResource.GLUPERTINENT },
            { Application.LookupStringDeclarations.TEMPPERTINENT, LookupQueriesResource.TEMPPERTINENT },
            { Application.LookupStringDeclarations.LNAMENEGATIVE, LookupQueriesResource.LNAMENEGATIVE },
            { Application.LookupStringDeclarations.FNAMENEGATIVE, LookupQueriesResource.FNAMENEGATIVE },
            { Application.LookupStringDeclarations.DOBNEGATIVE, LookupQueriesResource.DOBNEGATIVE },
            { Application.LookupStringDeclarations.WEIGHTNEGATIVE, LookupQueriesResource.WEIGHTNEGATIVE },
            { Application.LookupStringDeclarations.BPSPERTINENT, LookupQueriesResource.BPSPERTINENT },
            { Application.LookupStringDeclarations.BPDPERTINENT, LookupQueriesResource.BPDPERTINENT },
            { Application.LookupStringDeclarations.COPERTINENT, LookupQueriesResource.COPERTINENT },
            { Application.LookupStringDeclarations.GCSEPERTINENT, LookupQueriesResource.GCSEPERTINENT },
            { Application.LookupStringDeclarations.GCSVPERTINENT, LookupQueriesResource.GCSVPERTINENT },
            { Application.LookupStringDeclarations.GCSMPERTINENT, LookupQueriesResource.GCSMPERTINENT },
            { Application.LookupStringDeclarations.TOTGCSPERTINENT, LookupQueriesResource.TOTGCSPERTINENT },
            { Application.LookupStringDeclarations.PAINPERTINENT, LookupQueriesResource.PAINPERTINENT },
            { Application.LookupStringDeclarations.RTSPERTINENT, LookupQueriesResource.RTSPERTINENT },
            { Application.LookupStringDeclarations.APGARPERTINENT, LookupQueriesResource.APGARPERTINENT },
            { Application.LookupStringDeclarations.PERTINENTPROCEDURE, LookupQueriesResource.PERTINENTPROCEDURE },
            { Application.LookupStringDeclarations.NEGATIVEMEDICATION, LookupQueriesResource.NEGATIVEMEDICATION },
            { Application.LookupStringDeclarations.PERTINENTMEDICATION, LookupQueriesResource.PERTINENTMEDICATION },
            { Application.LookupStringDeclarations.NEGATIVEMEDICATIONROUTE, LookupQueriesResource.NEGATIVEMEDICATIONROUTE },
            { Application.LookupStringDeclarations.EMAILTYPE, LookupQueriesResource.EMAILTYPE },
            { Application.LookupStringDeclarations.EMERDIAGNOSIS, LookupQueriesResource.EMERDIAGNOSIS },
            { Application.LookupStringDeclarations.PMHXOBTAINEDFROM, LookupQueriesResource.PMHXOBTAINEDFROM },
            { Application.LookupStringDeclarations.FIRSTAGENCY, LookupQueriesResource.FIRSTAGENCY },
            { Application.LookupStringDeclarations.TB_NHTSA_OTHERSVC, LookupQueriesResource.TB_NHTSA_OTHERSVC },
            { Application.LookupStringDeclarations.TB_NHTSA_DISASTER, LookupQueriesResource.TB_NHTSA_DISASTER },
            { Application.LookupStringDeclarations.TYPEOFSERVICE, LookupQueriesResource.TYPEOFSERVICE },
            { Application.LookupStringDeclarations.PSCRYING, LookupQueriesResource.PSCRYING },
            { Application.LookupStringDeclarations.PSREQO2, LookupQueriesResource.PSREQO2 },
            { Application.LookupStringDeclarations.PSINCVITALS, LookupQueriesResource.PSINCVITALS },
            { Application.LookupStringDeclarations.PSEXPRESSIONS, LookupQueriesResource.PSEXPRESSIONS },
            { Application.LookupStringDeclarations.PSSLEEPLESS, LookupQueriesResource.PSSLEEPLESS },
            { Application.LookupStringDeclarations.PSPAINWONGBAKER, LookupQueriesResource.PSPAINWONGBAKER },
            { Application.LookupStringDeclarations.PSFACEFLACC, LookupQueriesResource.PSFACEFLACC },
            { Application.LookupStringDeclarations.PSCONSOLABILITY, LookupQueriesResource.PSCONSOLABILITY },
            { Application.LookupStringDeclarations.PSLEGS, LookupQueriesResource.PSLEGS },
            { Application.LookupStringDeclarations.PSACTIVITY, LookupQueriesResource.PSACTIVITY },
            { Application.LookupStringDeclarations.PSCRYFLACC, LookupQueriesResource.PSCRYFLACC },
            { Application.LookupStringDeclarations.PSPAINWONGBAKER2, LookupQueriesResource.PSPAINWONGBAKER2 },
            { Application.LookupStringDeclarations.PSGESTAGE, LookupQueriesResource.PSGESTAGE },
            { Application.LookupStringDeclarations.PSBEHVSTATE, LookupQueriesResource.PSBEHVSTATE },
            { Application.LookupStringDeclarations.PSHEARTRATEM, LookupQueriesResource.PSHEARTRATEM },
            { Application.LookupStringDeclarations.PSOXYGENSAT, LookupQueriesResource.PSOXYGENSAT },
            { Application.LookupStringDeclarations.PSBROWBULGE, LookupQueriesResource.PSBROWBULGE },
            { Application.LookupStringDeclarations.PSEYESQUEEZE, LookupQueriesResource.PSEYESQUEEZE },
            { Application.LookupStringDeclarations.PSNASOLABIAL, LookupQueriesResource.PSNASOLABIAL },
            { Application.LookupStringDeclarations.PSFACEADULT, LookupQueriesResource.PSFACEADULT },
            { Application.LookupStringDeclarations.PSACTMOVE, LookupQueriesResource.PSACTMOVE },
            { Application.LookupStringDeclarations.PSGUARDING, LookupQueriesResource.PSGUARDING },
            { Application.LookupStringDeclarations.PSPHYSIOLOGY, LookupQueriesResource.PSPHYSIOLOGY },
            { Application.LookupStringDeclarations.PSRESPIRATORY, LookupQueriesResource.PSRESPIRATORY },
            { Application.LookupStringDeclarations.X12PAYERTYPE, LookupQueriesResource.X12PAYERTYPE },
            { Application.LookupStringDeclarations.EDCAUSEOFINJURY, LookupQueriesResource.EDCAUSEOFINJURY },
            { Application.LookupStringDeclarations.BLOODPRODUCT, LookupQueriesResource.BLOODPRODUCT },
            { Application.LookupStringDeclarations.CLINICALINDICATOR, LookupQueriesResource.CLINICALINDICATOR },
            { Application.LookupStringDeclarations.TRANSFUSIONORDER, LookupQueriesResource.TRANSFUSIONORDER },
            { Application.LookupStringDeclarations.CONSENTREASON, LookupQueriesResource.CONSENTREASON },
            { Application.LookupStringDeclarations.TRANSFUSIONBY, LookupQueriesResource.TRANSFUSIONBY },
            { Application.LookupStringDeclarations.PSBEHAVIORSTATE, LookupQueriesResource.PSBEHAVIORSTATE },
            { Application.LookupStringDeclarations.PSCRYINGIRRT, LookupQueriesResource.PSCRYINGIRRT },
            { Application.LookupStringDeclarations.PSEXTREMITIESTONE, LookupQueriesResource.PSEXTREMITIESTONE },
            { Application.LookupStringDeclarations.PSVITALSIGNS, LookupQueriesResource.PSVITALSIGNS },
            { Application.LookupStringDeclarations.PSFACIALEXPR, LookupQueriesResource.PSFACIALEXPR }
        };

        /// <summary>
        /// Holds the queries info for filtered lookup reference
        /// </summary>
        private static Dictionary<string, string> _rdlPkFilteredLookupReferences = new Dictionary<string, string>()
        {
            { Application.LookupStringDeclarations.State.ToLower(), LookupQueriesResource.State },
            { Application.LookupStringDeclarations.COUNTYWITHSTATE, LookupQueriesResource.COUNTYWITHSTATE },
            { "County".ToLower(), LookupQueriesResource.County },
            { Application.LookupStringDeclarations.AUTHORIZATION.ToLower(), LookupQueriesResource.AUTHORIZATION },
            { "PATIENTPROCEDURES".ToLower(), LookupQueriesResource.PATIENTPROCEDURES },
            { "AIRWAYACTIONONE".ToLower(), LookupQueriesResource.AIRWAYACTIONONE },
            { "CARDIACACTIONONE".ToLower(), LookupQueriesResource.CARDIACACTIONONE },
            { "BODYASSESSMENT".ToLower(), LookupQueriesResource.BODYASSESSMENT },
            { "BODYPARTS".ToLower(), LookupQueriesResource.BODYPARTS },
            { Application.LookupStringDeclarations.HOSPITALCOUNTYWITHSTATE, LookupQueriesResource.HOSPITALCOUNTYWITHSTATE },
            { Application.LookupStringDeclarations.GETALLPROTOCOLCATEGORIES, LookupQueriesResource.GETALLPROTOCOLCATEGORIES },
            { Application.LookupStringDeclarations.CRITICALACTIONSTAFF, LookupQueriesResource.CRITICALACTIONSTAFF },
            { Application.LookupStringDeclarations.OPERATIONACTION, LookupQueriesResource.OPERATIONACTION },
            { Application.LookupStringDeclarations.PROCEDURES, LookupQueriesResource.Procedures },
            { Application.LookupStringDeclarations.OTHEREMS, LookupQueriesResource.OTHEREMS },
            { Application.LookupStringDeclarations.ASSOCIATEDUSER, LookupQueriesResource.ASSOCIATEDUSER },
            { Application.LookupStringDeclarations.CREWID, LookupQueriesResource.CREWID },
            { Application.LookupStringDeclarations.SKINASSESMENTNEG, LookupQueriesResource.SKINASSESMENTNEG },
            { Application.LookupStringDeclarations.GENERALEXTREMITIESNEG, LookupQueriesResource.GENERALEXTREMITIESNEG },
            { Application.LookupStringDeclarations.NYLOCCODE, LookupQueriesResource.NYLOCCODE },
            { Application.LookupStringDeclarations.SITEADMINISTERED, LookupQueriesResource.SITEADMINISTERED }
        };

        /// <summary>
        /// Contains the lookups which always have to be fetched again from the database
        /// </summary>
        private static List<string> _alwaysFillLookupQueries =
            StringDeclarations.AlwaysFillLookupQueries
                              .Replace("\r\n", string.Empty)
                              .Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();

        /// <summary>
        /// Database object
        /// </summary>
        private IDatabase database;

        /// <summary>
        /// Initializes a new instance of the LookupGateway class
        /// </summary>
        /// <param name="database">Database object</param>
        public LookupGateway(IDatabase database)
        {
            // The database is stored without a null check, so a null argument only fails once a
            // query method calls CreateCommand on it. GetDataTable with a table name and
            // GetTableRow go through DataContext.Current instead, so they do not depend on this
            // field at all.
            this.database = database;
        }

        /// <summary>
        /// Gets the lookup for specified lookup type
        /// </summary>
        /// <param name="lookupType">specifies the lookup type</param>
        /// <returns>Returns the collection of lookup value for specified lookup</returns>
        public IEnumerable<LookupValue> GetLookupFor(string lookupType)
        {
            // The type must match a key of rdlLookupQueries once both sides are lower-cased, or
            // InvalidOperationException is thrown. Rows are fetched and cached under the
            // lower-cased type when that entry is missing, and also on every call when the
            // upper-cased type is listed in _alwaysFillLookupQueries. Otherwise the cached array
            // is returned and the database is not touched. Example: for "Abc", the cache key is
            // "abc" and the always-fill test looks for "ABC". Column 0 becomes Display as a string
            // and column 1 becomes Value untyped, so each mapped query needs at least two columns.
            // A null type throws NullReferenceException.
            using (new Tracer("LookupGateway-GetLookupFor"))
            {
                //// Checks whether the lookup exist or not
                if (rdlLookupQueries.Where(l => l.Key.ToLower() == lookupType.ToLower()).Count() > 0)
                {
                    //// Checks whether the data has already fetched
                    if (DataStore.Current.GetObjectFromCache(lookupType.ToLower()) == null ||
                        (_alwaysFillLookupQueries != null &&
                         _alwaysFillLookupQueries.Contains(lookupType.ToUpper())))
                    {
                        //// Keep the fetched data in data store, To perform another operation for same object
                        DataStore.Current.AddIntoCacheByName(this.database.CreateCommand(
                            rdlLookupQueries.Where(l => l.Key.ToLower() == lookupType.ToLower()).FirstOrDefault().Value)
                            .AsResult(r => new LookupValue { Display = r.GetValue<string>(0), Value = r.GetValue(1) })
                            .ToArray(), lookupType.ToLower());
                    }

                    // GetFilteredLookupForOtherRefRec caches under its own key, so the items
                    // returned here never carry FilterValue.
                    return DataStore.Current.GetObjectFromCache(lookupType.ToLower()) as IEnumerable<LookupValue>;
                }

                //// Throw the exception if specified lookup is not in the predefined list
                throw new InvalidOperationException("Lookup specified is not defined in system");
            }
        }

        /// <summary>
        /// Gets the filtered lookup for specified lookup type
        /// </summary>
        /// <param name="lookupType">specifies the lookup type</param>
        /// <returns>Returns the collection of lookup value for specified lookup</returns>
        public IEnumerable<FilteredLookupValue> GetFilteredLookupFor(string lookupType)
        {
            // Only the static _rdlPkFilteredLookupReferences map is consulted, so a type that
            // exists only in rdlLookupQueries throws InvalidOperationException here, and the
            // reverse also holds for GetLookupFor. Matching lower-cases both the key and
            // lookupType, as GetLookupFor does. Nothing is cached: every call runs the mapped
            // query against the database again, and neither the always-fill list nor the DataStore
            // entries affect the result. The Tracer is disposed when the block exits, whether by
            // return or by the throw.
            using (new Tracer("LookupGateway-GetFilteredLookupFor"))
            {
                //// Checks whether the lookup exist or not
                if (_rdlPkFilteredLookupReferences.Where(l => l.Key.ToLower() == lookupType.ToLower()).Count() > 0)
                {
                    // Each row must supply three columns. Column 0 is read as a string into
                    // Display, column 1 into Value and column 2 into Criteria. ToArray turns the
                    // rows into an array at this point, so the caller gets a fixed set of values
                    // and no longer depends on the command. The second map lookup repeats the same
                    // case-insensitive match as the test above; FirstOrDefault cannot return an
                    // empty pair here because that test has already found at least one matching
                    // key.
                    return this.database.CreateCommand(
                        _rdlPkFilteredLookupReferences.Where(l => l.Key.ToLower() == lookupType.ToLower()).FirstOrDefault().Value)
                        .AsResult(r => new FilteredLookupValue { Display = r.GetValue<string>(0), Value = r.GetValue(1), Criteria = r.GetValue(2) })
                        .ToArray();
                }

                //// Throw the exception if specified lookup is not in the predefined list
                throw new InvalidOperationException("Lookup specified is not defined in system");
            }
        }

        /// <summary>
        /// Gets the lookup from lookup query
        /// </summary>
        /// <param name="lookupQuery">lookup query</param>
        /// <returns>returns the collection of LookupValue</returns>
        public IEnumerable<LookupValue> GetLookupFromQuery(string lookupQuery)
        {
            // The SQL is run exactly as given. It is not checked against either lookup map and
            // takes no parameters, so it must be complete and must return Display in column 0 and
            // Value in column 1. Because the store is cleared before the add, the entries cached
            // by GetLookupFor, GetFilteredLookupForOtherRefRec, GetTableFromQuery and
            // GetPertinentTableFromQuery are dropped. Each of those methods then goes back to the
            // database on its next call, since it refills whenever it finds no entry for its key.
            using (new Tracer("LookupGateway-GetLookupFromQuery"))
            {
                //// Clear the data store
                DataStore.Current.Clear();

                //// Build the lookups of multipicklist on runtime and add it in data store
                DataStore.Current.AddIntoCacheByName(this.database.CreateCommand(lookupQuery).AsResult(
                   r => new LookupValue { Display = r.GetValue<string>(0), Value = r.GetValue<object>(1) }).ToArray(),
                   lookupQuery.ToLower());

                // The array is read back under the lower-cased query text it was just stored with.
                // Since the store is emptied and refilled on every call, this overload always runs
                // the query and never returns older rows. The entry stays in the store afterwards.
                // If GetTableFromQuery or GetPertinentTableFromQuery is then given the same text,
                // their as-cast yields null, because the entry holds LookupValue items rather than
                // MultiSelectionTable items.
                return DataStore.Current.GetObjectFromCache(lookupQuery.ToLower()) as IEnumerable<LookupValue>;
            }
        }

        /// <summary>
        /// Gets the lookup data with its filter value for referring and receiving
        /// </summary>
        /// <param name="lookupType">specifies the lookup type</param>
        /// <returns>List of lookUp Values</returns>
        public IEnumerable<LookupValue> GetFilteredLookupForOtherRefRec(string lookupType)
        {
            // This method uses the same query map and always-fill rule as GetLookupFor, with its
            // own cache key, and reads a third column into FilterValue. The query for the type
            // must therefore return at least three columns.
            using (new Tracer("LookupGateway-GetFilteredLookupForOtherRefRec"))
            {
                //// Checks whether the lookup exist or not
                if (rdlLookupQueries.Where(l => l.Key.ToLower() == lookupType.ToLower()).Count() > 0)
                {
                    // Example: if "Abc" is a mapped type, the cache key is "abc|filtered", which
                    // is distinct from the "abc" key used by GetLookupFor. Each method therefore
                    // keeps its own array for the same type, one with FilterValue and one without,
                    // and neither can overwrite the other. The always-fill test below still checks
                    // the plain upper-cased type "ABC", so a type listed there is fetched again on
                    // every call by both methods alike.
                    string cacheKey = lookupType.ToLower() + "|filtered";

                    //// Checks whether the data has already fetched
                    if (DataStore.Current.GetObjectFromCache(cacheKey) == null ||
                        (_alwaysFillLookupQueries != null &&
                         _alwaysFillLookupQueries.Contains(lookupType.ToUpper())))
                    {
                        //// Keep the fetched data in data store, To perform another operation for same object
                        DataStore.Current.AddIntoCacheByName(this.database.CreateCommand(
                            rdlLookupQueries.Where(l => l.Key.ToLower() == lookupType.ToLower()).FirstOrDefault().Value)
                            .AsResult(r => new LookupValue { Display = r.GetValue<string>(0), Value = r.GetValue(1), FilterValue = r.GetValue(2) })
                            .ToArray(), cacheKey);
                    }

                    // The entry is kept apart from the one GetLookupFor fills, so FilterValue is
                    // always read.
                    return DataStore.Current.GetObjectFromCache(cacheKey) as IEnumerable<LookupValue>;
                }

                //// Throw the exception if specified lookup is not in the predefined list
                throw new InvalidOperationException("Lookup specified is not defined in system");
            }
        }

        /// <summary>
        /// Get multi selection table from sql view
        /// </summary>
        /// <param name="lookupQuery">Query to be executed</param>
        /// <returns>Returns the collection of multi selection records</returns>
        public IEnumerable<MultiSelectionTable> GetTableFromQuery(string lookupQuery)
        {
            // Results are cached in the shared DataStore under the lower-cased query text, so two
            // queries that differ only in letter case share one entry. Unlike GetLookupFor, there
            // is no always-fill check here. Once cached, a query is not run again until
            // GetLookupFromQuery(string) clears the store. Until then, callers receive the rows
            // from the first run, even if the underlying data has changed since.
            using (new Tracer("LookupGateway-GetTableFromQuery"))
            {
                // A missing entry is the only trigger for a fetch. A null lookupQuery throws
                // NullReferenceException on ToLower before any database work takes place.
                if (DataStore.Current.GetObjectFromCache(lookupQuery.ToLower()) == null)
                {
                    // Each row must have five columns in this order. Columns 0, 1 and 2 are read
                    // as nullable integers into Primary, Secondary and Other. Column 3 is read as
                    // a nullable decimal into Id, and column 4 as a string into Name. The
                    // NotPresent and Present properties that GetPertinentTableFromQuery fills are
                    // left unset by this method.
                    DataStore.Current.AddIntoCacheByName(this.database.CreateCommand(lookupQuery)
                        .AsResult(r => new MultiSelectionTable
                        {
                            Primary = r.GetValue<int?>(0),
                            Secondary = r.GetValue<int?>(1),
                            Other = r.GetValue<int?>(2),
                            Id = r.GetValue<decimal?>(3),
                            Name = r.GetValue<string>(4)
                        }).ToArray(), lookupQuery.ToLower());
                }

                // The as-cast returns null rather than throwing when the entry under this key
                // holds something other than a sequence of MultiSelectionTable. That happens, for
                // example, when GetLookupFromQuery(string) last stored LookupValue items under the
                // same query text.
                return DataStore.Current.GetObjectFromCache(lookupQuery.ToLower()) as IEnumerable<MultiSelectionTable>;
            }
        }

        /// <summary>
        /// Get multi selection table from sql view
        /// </summary>
        /// <param name="lookupQuery">Query to be executed</param>
        /// <returns>Returns the collection of multi selection records</returns>
        public IEnumerable<MultiSelectionTable> GetPertinentTableFromQuery(string lookupQuery)
        {
            // Follows the same cache-on-first-use pattern as GetTableFromQuery, with the same key
            // scheme: the lower-cased query text, with no always-fill list and no per-method
            // prefix. Whichever of the two methods runs a given query first decides which
            // MultiSelectionTable properties the cached rows carry. The other method then returns
            // those rows unchanged instead of reading its own column layout.
            using (new Tracer("LookupGateway-GetPertinentTableFromQuery"))
            {
                // A fetch happens only when nothing is stored under the lower-cased query. After
                // GetLookupFromQuery(string) clears the store, the next call refills it here.
                if (DataStore.Current.GetObjectFromCache(lookupQuery.ToLower()) == null)
                {
                    // Each row must have four columns in this order. Columns 0 and 1 are read as
                    // nullable integers into NotPresent and Present, column 2 as a nullable
                    // decimal into Id, and column 3 as a string into Name. Primary, Secondary and
                    // Other are not set by this method.
                    DataStore.Current.AddIntoCacheByName(this.database.CreateCommand(lookupQuery)
                        .AsResult(r => new MultiSelectionTable
                        {
                            NotPresent = r.GetValue<int?>(0),
                            Present = r.GetValue<int?>(1),
                            Id = r.GetValue<decimal?>(2),
                            Name = r.GetValue<string>(3)
                        }).ToArray(), lookupQuery.ToLower());
                }

                // Returns null when the entry under this key is not a sequence of
                // MultiSelectionTable, for instance after GetLookupFromQuery(string) stored
                // LookupValue items for the same text.
                return DataStore.Current.GetObjectFromCache(lookupQuery.ToLower()) as IEnumerable<MultiSelectionTable>;
            }
        }

        /// <summary>
        /// Gets the lookup from lookup query with input parameters
        /// </summary>
        /// <param name="lookupQuery">lookup query</param>
        /// <param name="inputParameters">lookup query parameters</param>
        /// <returns>returns the collection of LookupValue</returns>
        public IEnumerable<LookupValue> GetLookupFromQuery(string lookupQuery, Dictionary<string, object> inputParameters)
        {
            // This overload never touches DataStore. It neither reads, writes nor clears the
            // cache, so the query runs on every call and entries cached by the other methods are
            // left in place. That is different from the one-argument overload, which clears the
            // whole store.
            using (new Tracer("LookupGateway-GetLookupFromQuery"))
            {
                // Both branches below assign the command, so it is never null by the time AsResult
                // runs. A null inputParameters throws NullReferenceException on Keys before any
                // command is created.
                ICommand command = null;

                //// Build the query with parameters
                if (inputParameters.Keys.Count > 0)
                {
                    // This creates the command in the same way as the else branch. The only
                    // difference is that parameters are attached afterwards.
                    command = this.database.CreateCommand(lookupQuery);
                    // The lambda runs once for each key and value pair in the dictionary. The key
                    // is passed unchanged as the parameter name.
                    inputParameters.ForEach(ip =>
                        {
                            // Every value is sent as NVarChar, whatever its runtime type. A number
                            // or a date is therefore passed under a string type, and the SQL must
                            // work with it in that form.
                            command.AddParameter(ip.Key, SqlDbType.NVarChar, ip.Value);
                        });
                }
                else
                {
                    // An empty dictionary takes this path, so the query text is run with no
                    // parameters attached.
                    command = this.database.CreateCommand(lookupQuery);
                }

                //// Build the lookups of multipicklist on runtime
                return command.AsResult(
                   r => new LookupValue { Display = r.GetValue<string>(0), Value = r.GetValue<object>(1) }).ToArray();
            }
        }

        /// <summary>
        /// Returns the lookup queries
        /// </summary>
        Dictionary<string, string> ILookupGateway.LookupQueries
        {
            // This is an explicit interface implementation, so the property is reachable only
            // through an ILookupGateway reference and not through a LookupGateway variable.
            get
            {
                // Returns the field itself, not a copy. Entries that a caller adds or removes
                // through this property change which types GetLookupFor and
                // GetFilteredLookupForOtherRefRec accept, and which SQL they run, for this
                // instance.
                return rdlLookupQueries;
            }
        }

        /// <summary>
        /// Gets the DataTable for specified criteria
        /// </summary>
        /// <param name="tableName">Name of DataTable to be fetched</param>
        /// <param name="criteria">Criteria to be filtered</param>
        /// <returns>Returns the datatable with specified data</returns>
        public DataTable GetDataTable(string tableName, Dictionary<string, object> criteria)
        {
            // Reads through DataContext.Current rather than the injected database, selecting every
            // column of the named table that matches the criteria dictionary. The result is not
            // cached.
            DataTable table = DataContext.Current.Query(tableName).SelectAllColumns().Where(criteria).AsTable();
            // When the query yields null, a new empty DataTable with no columns or rows is
            // returned instead. Callers can therefore iterate the result without a null check, but
            // they cannot rely on any column existing.
            return table != null ? table : new DataTable();
        }

        /// <summary>
        /// Gets the DataTable for specified query
        /// </summary>
        /// <param name="query">Query to be executed</param>
        /// <returns>Returns the datatable with specified data</returns>
        public DataTable GetDataTable(string query)
        {
            // Runs the query text on the injected database with no parameters and no caching, so
            // every call goes to the database.
            DataTable table = this.database.CreateCommand(query).AsDataTable();
            // A null result is replaced with an empty DataTable that has no columns, as in the
            // other overload.
            return table != null ? table : new DataTable();
        }

        /// <summary>
        /// Returns the first row of table
        /// </summary>
        /// <param name="tableName">Name of the table</param>
        /// <param name="conditions">Condition to be applied</param>
        /// <returns>Returns the first row of the specified table</returns>
        public TableRow GetTableRow(string tableName, Dictionary<string, object> conditions)
        {
            // Returns only the first matching row. FirstOrDefault gives the default value, null
            // for a reference type, when no row satisfies the conditions, so callers must handle
            // that case.
            return DataContext.Current.Query(tableName).SelectAllColumns().Where(conditions).AsRows().FirstOrDefault();
        }
    }
}

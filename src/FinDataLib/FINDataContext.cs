/*
 * Maps the finance database's tables to LINQ to SQL entity classes by attributes, and opens the
 * database through the connection named FINDataConnectionString. The context exposes most tables
 * as properties; ClientUser and Notification have none and are reached with GetTable. Associations
 * join rows on plain key columns: a lay-by agreement to its client by UserId, a contract to its
 * promissory note by PromissoryID, and a promissory note to its instalments by the same id. Keys
 * marked IsDbGenerated are written back into the object when SubmitChanges inserts it.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace FinDataLib
{
    public partial class FINDataContext : DataContext
    {
        /// <summary>
        /// Static, so the mapping model built from the attributes is made once and shared by every
        /// context instance.
        /// </summary>
        private static MappingSource mappingSource = new AttributeMappingSource();

        /// <summary>
        /// The connection is only created here; the DataContext opens it when a query or
        /// SubmitChanges needs it.
        /// </summary>
        public FINDataContext() : base(clsConnection.Create("FINDataConnectionString"), mappingSource)
        {
        }

        public Table<IntConfig> IntConfigs { get { return GetTable<IntConfig>(); } }
        public Table<DealerInfo> DealerInfos { get { return GetTable<DealerInfo>(); } }
        public Table<InteconContract> InteconContracts { get { return GetTable<InteconContract>(); } }
        public Table<InteconInstallment> InteconInstallments { get { return GetTable<InteconInstallment>(); } }
        public Table<LayByAgreement> LayByAgreements { get { return GetTable<LayByAgreement>(); } }
        public Table<NextReply> NextReplies { get { return GetTable<NextReply>(); } }
        public Table<AgreementPromissory> AgreementPromissories { get { return GetTable<AgreementPromissory>(); } }
    }

    [Table(Name = "IntConfig")]
    public partial class IntConfig
    {
        /// <summary>
        /// The example program reads the first row without an ordering, so with several rows the
        /// database's return order decides which credentials are used.
        /// </summary>
        [Column(IsPrimaryKey = true)] public string IntOrgCode { get; set; }
        [Column] public string IntBranchCode { get; set; }
        [Column] public string Int_uid { get; set; }
        [Column] public string Int_pwd { get; set; }
        [Column] public string Int_machine_name { get; set; }
        [Column] public string Int_integrator { get; set; }
        [Column] public string Int_product { get; set; }
        [Column] public string Int_product_version { get; set; }
    }

    [Table(Name = "DealerInfo")]
    public partial class DealerInfo
    {
        [Column(IsPrimaryKey = true)] public int DealerId { get; set; }
        [Column] public string PrefixDealer { get; set; }
        [Column] public string TradingName { get; set; }
        [Column] public string TelNumber { get; set; }
        /// <summary>
        /// Not nullable: a NULL in this column makes loading the row fail, while the nullable dates
        /// of ClientUser accept NULL.
        /// </summary>
        [Column] public bool InteconLoaded { get; set; }
        [Column] public string InteconBranchCode { get; set; }
        [Column] public string InteconEmployerCode { get; set; }
    }

    [Table(Name = "ClientUser")]
    public partial class ClientUser
    {
        [Column(IsPrimaryKey = true)] public int UserId { get; set; }
        [Column] public string InteconClientNumber { get; set; }
        [Column] public string IdNumber { get; set; }
        [Column] public string FirstName { get; set; }
        [Column] public string MiddleNames { get; set; }
        [Column] public string LastName { get; set; }
        [Column] public string Initials { get; set; }
        [Column] public string InteconEmployerCode { get; set; }
        [Column] public string CellPhone { get; set; }
        [Column] public DateTime? BirthDate { get; set; }
        [Column] public DateTime? PPExpiryDate { get; set; }
        [Column] public string Gender { get; set; }
        [Column] public string PPICountry { get; set; }
        [Column] public string EmailName { get; set; }
    }

    [Table(Name = "LayByAgreement")]
    public partial class LayByAgreement
    {
        /// <summary>
        /// Loaded on first access of ClientUser, from the row whose UserId equals this agreement's
        /// UserId, through the context that loaded the agreement.
        /// </summary>
        private EntityRef<ClientUser> _ClientUser;

        [Column(IsPrimaryKey = true)] public int LayById { get; set; }
        [Column] public int UserId { get; set; }
        [Column] public string InstalmentMethod { get; set; }
        [Column] public int LayByStatusId { get; set; }

        [Association(Storage = "_ClientUser", ThisKey = "UserId", OtherKey = "UserId")]
        public ClientUser ClientUser { get { return _ClientUser.Entity; } set { _ClientUser.Entity = value; } }
    }

    [Table(Name = "InteconContract")]
    public partial class InteconContract
    {
        private EntityRef<AgreementPromissory> _AgreementPromissory;

        /// <summary>
        /// Generated by the database; after SubmitChanges inserts the row, this property holds the
        /// new value.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int Id { get; set; }
        [Column] public string ClientNumber { get; set; }
        [Column] public string Initials { get; set; }
        [Column] public string Surname { get; set; }
        [Column] public string Empl { get; set; }
        [Column] public string Reference { get; set; }
        [Column] public string PromissoryID { get; set; }
        [Column] public string Status { get; set; }
        [Column] public DateTime CreateDate { get; set; }
        /// <summary>
        /// Stored as double, and clsAgreements compares these with ==, so a match needs the exact
        /// same binary value: 0.1 + 0.2 does not equal 0.3.
        /// </summary>
        [Column] public double Value { get; set; }
        [Column] public double InstAmt { get; set; }

        [Association(Storage = "_AgreementPromissory", ThisKey = "PromissoryID", OtherKey = "PromissoryID")]
        public AgreementPromissory AgreementPromissory { get { return _AgreementPromissory.Entity; } set { _AgreementPromissory.Entity = value; } }
    }

    [Table(Name = "AgreementPromissory")]
    public partial class AgreementPromissory
    {
        /// <summary>
        /// Made with the object; the setter copies the given instalments into this set with Assign
        /// rather than replacing it.
        /// </summary>
        private EntitySet<InteconInstallment> _InteconInstallments = new EntitySet<InteconInstallment>();

        [Column(IsPrimaryKey = true)] public string PromissoryID { get; set; }
        [Column] public bool IsActive { get; set; }
        [Column] public int LayById { get; set; }

        /// <summary>
        /// One promissory note to many instalments, matched on PromissoryID.
        /// </summary>
        [Association(Storage = "_InteconInstallments", ThisKey = "PromissoryID", OtherKey = "PromissoryID")]
        public EntitySet<InteconInstallment> InteconInstallments { get { return _InteconInstallments; } set { _InteconInstallments.Assign(value); } }
    }

    [Table(Name = "InteconInstallment")]
    public partial class InteconInstallment
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int Id { get; set; }
        [Column] public string IntClientNumber { get; set; }
        [Column] public string Surname { get; set; }
        [Column] public string Empl { get; set; }
        [Column] public string TType { get; set; }
        [Column] public string Bank { get; set; }
        [Column] public string Reference { get; set; }
        [Column] public string PromissoryID { get; set; }
        [Column] public string InstStatus { get; set; }
        [Column] public int Installment { get; set; }
        [Column] public string Cycle { get; set; }
        /// <summary>
        /// Not nullable, and clsAgreements compares it to the tick, so a stored time of day must
        /// match as well.
        /// </summary>
        [Column] public DateTime InstDate { get; set; }
        [Column] public string Track { get; set; }
        [Column] public double Amount { get; set; }
        [Column] public string Contract_Number { get; set; }
    }

    [Table(Name = "NextReply")]
    public partial class NextReply
    {
        /// <summary>
        /// Generated by the database; the example program submits each reply before building its
        /// notification so that this is filled.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int Id { get; set; }
        [Column] public string reply_cd { get; set; }
        [Column] public string response_type { get; set; }
        [Column] public string response_cd { get; set; }
        [Column] public string promissory_id { get; set; }
    }

    [Table(Name = "Notifications")]
    public partial class Notification
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int Id { get; set; }
        [Column] public int NotificationType { get; set; }
        /// <summary>
        /// In the example this holds a NextReply Id; the column has no mapped association.
        /// </summary>
        [Column] public int RecordID { get; set; }
        [Column] public int LayByID { get; set; }
    }
}

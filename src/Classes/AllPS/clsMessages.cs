/*
 * Holds the collection service's numeric reply codes as constants, and reads and shows the message
 * and code of a reply. Callers compare a reply's reply_cd text with a constant's ToString(), as
 * GetInstalment does with Instalment_not_found and User_not_logged_in. GetResponseMessage pulls
 * the first reply_str and reply_cd found anywhere in the reply XML into a two-item array, message
 * first. ShowResponseMessage displays such an array in a DevExpress message box.
 */
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace IxreRix.Classes.AllPS
{
    /// <summary>
    /// The codes are const, so their values are copied into calling code when it compiles, and
    /// changing one means rebuilding its callers.
    /// </summary>
    public static class clsMessages
    {
        //Successful responses
        //Codes: 200 – 299

        //Successfully processed request and no issues were found
        public const int Request_successfully_completed = 207;

        //Failure responses
        //Codes: 3000 – 4000
        public const int User_not_logged_in = 3000;
        /// <summary>
        /// Matching is by exact text, so a constant matches only the reply_cd string equal to its
        /// decimal form, e.g. Invalid_Organisation_code matches "3001" but not "03001".
        /// </summary>
        public const int Invalid_Organisation_code = 3001;
        public const int Invalid_Branch_code = 3002;
        public const int Invalid_Employer_code = 3003;
        public const int User_not_assigned_to_branch = 3004;
        public const int Employer_added_successfully = 3005;
        public const int Employer_already_exists = 3006;
        public const int A_database_error_was_encountered = 3007;
        public const int Employer_deleted_successfully = 3008;
        public const int Employer_referenced_by_clients_Employer_not_deleted = 3009;
        public const int Invalid_Client_number3011 = 3011;
        public const int The_Identity_Number_is_not_valid3012 = 3012;
        public const int The_Identity_Number_has_already_been_used = 3013;
        public const int Client_added_successfully = 3014;
        public const int Client_already_exists = 3015;
        public const int Client_referenced_by_contracts_Client_not_deleted = 3016;
        public const int The_employer_code_is_invalid = 3017;
        public const int The_loan_reference_number_is_invalid = 3018;
        public const int Default_workstation_not_defined_for_user = 3019;
        public const int The_user_do_not_have_the_required_User_Right = 3020;
        public const int Client_not_found = 3021;
        public const int Employer_not_found = 3022;
        public const int Promissory_note_not_found = 3023;
        /// <summary>
        /// GetInstalment uses this value as the text "3024" both to recognise a not-found reply and
        /// as its own stop marker for the per-contract loop.
        /// </summary>
        public const int Instalment_not_found = 3024;
        public const int Response_record_not_found = 3025;
        public const int Tracking_value_not_found = 3026;
        public const int Invalid_user_name_or_password = 3027;
        public const int Invalid_Bank_branch_code = 3028;
        public const int Invalid_Bank_account_number = 3029;
        public const int Invalid_Bank_account_type = 3030;
        public const int Invalid_Account_holder = 3031;
        public const int Client_payment_account_already_exists = 3032;
        public const int Payout_amount_is_invalid = 3033;
        public const int Insufficient_funds_available_for_payment = 3034;
        public const int Requested_amount_exceeds_the_item_limit = 3035;
        public const int Requested_amount_exceeds_the_daily_limit = 3036;
        public const int No_future_deductionscreated_today_were_found = 3037;
        public const int Amount_exceeds_future_deduction_value_for_the_client = 3038;
        public const int Payout_account_differs_from_future_deduction_account = 3039;
        public const int Requested_payout_exceeds_same_account_limit = 3040;
        public const int Invalid_Branch_reference = 3041;
        public const int Invalid_Recipient_reference = 3042;
        public const int Invalid_response_type_requested = 3043;
        public const int Action_date_tracking_code_or_amount_is_required = 3044;
        public const int A_system_error_was_encountered = 3045;
        public const int Gender_is_not_valid = 3046;
        public const int eWallet_already_created = 3047;
        public const int Requested_eWallet_request_not_supported = 3048;
        public const int eWallet_number_is_not_valid = 3049;
        public const int Card_number_is_not_valid = 3050;
        public const int Card_was_not_issued_to_branch = 3051;
        public const int Mailer_number_is_not_valid = 3052;
        public const int Mailer_was_not_issued_to_branch = 3053;
        public const int Cellular_number_is_not_valid = 3054;
        public const int eWallet_creation_already_requested = 3055;
        public const int Invalid_date_of_birth = 3056;
        public const int No_card_currently_linked_to_eWallet = 3057;
        public const int No_cellular_number_currently_linked_to_eWallet = 3058;
        public const int Invalid_repayment_frequency = 3059;
        public const int Invalid_contract_status = 3060;
        public const int Invalid_tracking_parameter = 3061;
        public const int Invalid_Intecon_Fee_percentage = 3062;
        // 3063 – 3065 RESERVED FOR INTECON MANAGEMENT SYSTEM FAULT MESSAGES
        public const int Payout_account_is_not_defined = 3066;
        public const int Card_already_linked_to_an_eWallet = 3067;
        public const int Mailer_already_linked_to_an_eWallet = 3068;
        public const int A_Card_is_currently_linked_to_the_eWallet = 3069;
        public const int A_Cellular_number_is_currently_linked_to_the_eWallet = 3070;
        // 3071 RESERVED FOR CASH MERCHANT CATALOGUE MAINTENANCE WEB SERVICE
        public const int Cellular_can_only_be_updated_from_wallet_maintenance = 3072;
        public const int Cellular_number_already_used_for_another_client = 3073;
        // 3074–3075 RESERVED - USED BY INTECON MANAGEMENT SYSTEM WEB SERVICE / extweb ASP PAGE
        public const int Branch_not_enabled_for_Grindrod_EFTE = 1811;
        public const int Payment_stream_is_invalid = 3076;
        //3077 RESERVED FOR INTECON MANAGEMENT SYSTEM ASP PAGE
        public const int The_two_Bank_accounts_are_the_same = 3078;
        public const int Amount_exceeds_future_card_based_deduction_value = 3079;
        public const int Invalid_boolean_value_specified = 3080;

        /// <summary>
        /// 404 sits outside both ranges named above, and it matches only a reply_cd of "404".
        /// </summary>
        public const int eWallet_request_currently_in_progress = 404;
        /// <summary>
        /// A name from here to the end of the list that ends in a number has that number as its
        /// code, e.g. Invalid_text_field_uid3200 matches a reply_cd of "3200". The others have no
        /// code of their own here and share 3009.
        /// </summary>
        public const int Card_linked_from_different_branch_Contact_helpdesk406 = 406;
        public const int Invalid_transaction_sequence_specified = 3009;
        public const int Invalid_passport_expiry_date = 3009;
        public const int Branch_not_enabled_for_Social_Grant_EFT = 3009;
        public const int Invalid_text_field_uid3200 = 3200;
        public const int Invalid_text_field_pwd3201 = 3201;
        public const int Invalid_text_field_machine3202 = 3202;
        public const int Invalid_text_field_guid3203 = 3203;
        public const int Invalid_text_field_pan3204 = 3204;
        public const int Invalid_text_field_promissory_id3205 = 3205;
        public const int Invalid_numeric_field_inst_num3206 = 3206;
        public const int Invalid_text_field_new_loan_ref_no3207 = 3207;
        public const int Invalid_text_field_first_name3208 = 3208;
        public const int Invalid_text_field_surname3209 = 3209;
        public const int Invalid_text_field_employer_desc3210 = 3210;
        public const int Invalid_numeric_field_rsa_id3211 = 3211;
        public const int Invalid_user_interface_type_specified3212 = 3212;
        public const int Invalid_integrator_fields3213 = 3213;
        public const int Date_field_first_dt_is_invalid3214 = 3214;
        public const int Numeric_field_total_amt_is_invalid3215 = 3215;
        public const int Numeric_field_inst_amt_is_invalid3216 = 3216;
        public const int Numeric_field_frequency_is_invalid3217 = 3217;
        public const int Numeric_field_date_adj_is_invalid3218 = 3218;
        public const int Numeric_field_status_is_invalid3219 = 3219;
        public const int Numeric_field_tel_no_is_invalid = 3009;
        public const int Date_field_start_dt_is_invalid = 3009;
        public const int Text_field_ifee_type_is_invalid = 3009;
        public const int Numeric_field_ifee_perc_is_invalid = 3009;
        public const int Invalid_document_type_specified = 3009;
        public const int Text_field_data_blob1_is_invalid = 3009;
        public const int Text_field_hint_is_invalid = 3009;
        public const int Invalid_mode_specified = 3009;
        public const int CardReader_Service_installation_is_invalid = 3009;
        public const int Invalid_action_date_specified = 3009;
        public const int Invalid_cycle_date_specified = 3009;
        public const int Invalid_document_category = 3009;
        public const int Invalid_document_name = 3009;
        public const int Invalid_document = 3009;
        public const int Invalid_document_content_type = 3009;
        public const int Invalid_document_reference = 3009;
        public const int Invalid_document_tags = 3009;
        public const int Invalid_document_identifier = 3009;
        public const int Document_not_found = 3009;
        public const int Invalid_integrator_product = 3009;
        public const int Invalid_integrator_version = 3009;
        public const int Invalid_collection_day = 3009;
        public const int Invalid_first_amount = 3009;
        public const int Invalid_instalment_adjustment_frequency = 3009;
        public const int Invalid_instalment_adjustment_amount = 3009;
        public const int Invalid_instalment_adjustment_rate = 3009;
        public const int Invalid_tracking_indicator = 3009;
        public const int Invalid_date_adjustment_indicator = 3009;
        public const int Invalid_instalment_limit_indicator = 3009;
        public const int Invalid_MAC = 3009;
        public const int Invalid_AET_bank_account_code = 3009;
        public const int Invalid_allocation_reference = 3009;
        public const int Invalid_allocation_amount = 3009;
        public const int Device_not_connected = 3009;
        public const int The_Requested_action_could_not_be_completed = 3009;
        public const int Wallet_already_exists_for_cell_number = 3009;
        public const int Wallet_already_exists_without_cell_number = 3009;
        public const int Unable_to_upload_file = 3009;
        public const int Unable_to_prepare_file = 3009;
        public const int Unable_to_catalog_file = 3009;
        public const int Unsupported_file_type = 3009;
        public const int Maximum_file_size_exceeded = 3009;
        public const int Invalid_use_client_cell_number_indicator = 3009;
        public const int Invalid_cancel_authentication_flag = 3009;
        public const int Invalid_authorisation_code = 3009;
        public const int Invalid_allow_scheduling_code = 3009;
        public const int Text_field_email_address_is_invalid = 3009;
        public const int Invalid_update_instalment_value = 3009;

        //This function reads the reply message and reply code from the response
        public static string[] GetResponseMessage(string xmlString)
        {
            // Index 0 receives the message text and index 1 the code text, and the array has
            // exactly these two slots.
            string[] arMessage = new string[2];
            // XDocument.Parse throws on text that is not well-formed XML, so callers must pass the
            // raw reply body.
            XDocument xDoc = XDocument.Parse(xmlString);
            // Every descendant is searched, so the first reply_str in document order wins even
            // when nested inside a record. Names are matched without a namespace, so a namespaced
            // reply_str is not found.
            XElement result = xDoc.Descendants().Where(n => n.Name == "reply_str").FirstOrDefault();
                if (result != null)
                {
                    arMessage[0] = result.Value;
                }
                else
                {
                    // When the element is missing the slot holds "NA", never null, so later
                    // comparisons and ToString calls never meet null.
                    arMessage[0]="NA";
                }

            XElement result2 = xDoc.Descendants().Where(n => n.Name == "reply_cd").FirstOrDefault();
            if (result2 != null)
            {
                // Value joins all text inside the element, e.g. <reply_cd>3024</reply_cd> gives
                // "3024", which equals Instalment_not_found.ToString().
                arMessage[1] = result2.Value;
            }
            else
            {
                // A reply without reply_cd yields "NA", which matches no constant's text.
                arMessage[1] = "NA";
            }
            return arMessage; //Return string message
        }
        /// <summary>
        /// Expects at least two non-null strings, such as GetResponseMessage returns, since
        /// ToString on a null entry throws NullReferenceException. It shows a modal box reading
        /// Message: text Code:code with one OK button and an information icon, and it blocks until
        /// the user closes it.
        /// </summary>
        public static void ShowResponseMessage(string[] Response)
        {
            //Show the message
            DevExpress.XtraEditors.XtraMessageBox.Show("Message: " + Response[0].ToString() + " Code:" + Response[1].ToString() , "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}

-- Stand-in for a Connection server's databases: the directory (unitydirdb, public schema) and one
-- schema per mailstore. Only the tables, views, functions and procedures the program's SQL names.
CREATE TABLE vw_version (version varchar(64) NOT NULL);

CREATE TABLE vw_cos (objectid varchar(36) PRIMARY KEY, displayname varchar(64));
CREATE TABLE vw_mediaswitch (objectid varchar(36) PRIMARY KEY, displayname varchar(64));
CREATE TABLE vw_partition (objectid varchar(36) PRIMARY KEY, description varchar(64));

CREATE TABLE vw_subscriber (
  objectid varchar(36) PRIMARY KEY, alias varchar(64) NOT NULL, displayname varchar(64),
  firstname varchar(64), lastname varchar(64), dtmfaccessid varchar(40), smtpaddress varchar(128),
  cosobjectid varchar(36), mediaswitchobjectid varchar(36), partitionobjectid varchar(36));

CREATE TABLE vw_mailboxstoremap (objectid varchar(36) PRIMARY KEY, maildatabase varchar(64) NOT NULL);
CREATE TABLE vw_mailbox (mailboxid varchar(36) PRIMARY KEY, userobjectid varchar(36) NOT NULL,
  mailboxstoreobjectid varchar(36) NOT NULL, inboxfolderobjectid varchar(36) NOT NULL);
CREATE VIEW vw_mailboxmap AS SELECT userobjectid, mailboxstoreobjectid FROM vw_mailbox;

CREATE TABLE vw_distributionlist (objectid varchar(36) PRIMARY KEY, alias varchar(64), displayname varchar(64));
CREATE TABLE vw_distributionlistmember (distributionlistobjectid varchar(36), memberglobaluserobjectid varchar(36));

CREATE TABLE vw_notificationdevice (objectid varchar(36) PRIMARY KEY, subscriberobjectid varchar(36),
  type int, devicename varchar(64), active int NOT NULL DEFAULT 1);
CREATE TABLE vw_messagehandler (objectid varchar(36) PRIMARY KEY, subscriberobjectid varchar(36),
  voicemailaction int, emailaction int, faxaction int, deliveryreceiptaction int);
CREATE TABLE tbl_externalservice (objectid varchar(36) PRIMARY KEY, displayname varchar(64),
  servertype int, istemplate int, isenabled int);

CREATE FUNCTION fn_tolower(varchar) RETURNS varchar LANGUAGE sql IMMUTABLE AS 'SELECT lower($1)';

-- One modify procedure per notification device type, as the server has.
CREATE PROCEDURE csp_notificationdevicemodify(pobjectid varchar, pactive boolean, ptype int) LANGUAGE sql AS
  'UPDATE vw_notificationdevice SET active = CASE WHEN pactive THEN 1 ELSE 0 END WHERE objectid = pobjectid AND type = ptype';
CREATE PROCEDURE csp_notificationdeviceconversationmodify(pobjectid varchar, pactive boolean) LANGUAGE sql AS 'CALL csp_notificationdevicemodify(pobjectid, pactive, 1)';
CREATE PROCEDURE csp_notificationdevicepagermodify(pobjectid varchar, pactive boolean) LANGUAGE sql AS 'CALL csp_notificationdevicemodify(pobjectid, pactive, 2)';
CREATE PROCEDURE csp_notificationdevicesmtpmodify(pobjectid varchar, pactive boolean) LANGUAGE sql AS 'CALL csp_notificationdevicemodify(pobjectid, pactive, 4)';
CREATE PROCEDURE csp_notificationdevicesmsmodify(pobjectid varchar, pactive boolean) LANGUAGE sql AS 'CALL csp_notificationdevicemodify(pobjectid, pactive, 5)';
CREATE PROCEDURE csp_notificationdevicehtmlmodify(pobjectid varchar, pactive boolean) LANGUAGE sql AS 'CALL csp_notificationdevicemodify(pobjectid, pactive, 8)';
CREATE PROCEDURE csp_messagehandlermodify(pobjectid varchar, pvoicemailaction int, pfaxaction int, pdeliveryreceiptaction int, pemailaction int)
  LANGUAGE sql AS 'UPDATE vw_messagehandler SET voicemailaction = pvoicemailaction, faxaction = pfaxaction,
    deliveryreceiptaction = pdeliveryreceiptaction, emailaction = pemailaction WHERE objectid = pobjectid';

-- A mailstore: its messages (with the MIME text and deleted flag the stand-in IMAP service serves)
-- and its GSuite mapping rows, in the column order GsuiteMap inserts them.
CREATE PROCEDURE create_mailstore(pname varchar) LANGUAGE plpgsql AS $$
BEGIN
  EXECUTE format('CREATE SCHEMA %I', lower(pname));
  EXECUTE format('CREATE TABLE %I.vw_message (imapuid serial, messageobjectid varchar(64) NOT NULL,
    mailboxobjectid varchar(36) NOT NULL, folderobjectid varchar(36), messagetext text NOT NULL,
    deleted int NOT NULL DEFAULT 0)', lower(pname));
  EXECUTE format('CREATE TABLE %I.tbl_gsuitemap (messageobjectid varchar(64), mailboxobjectid varchar(36),
    gsuitemessageid varchar(64), gmailcreationtime timestamp, gmailupdatetime timestamp, updatetime timestamp,
    isdeleted int, folderobjectid varchar(36), synchdeleted int, synchseen int, priority int, pushed int,
    subjecthash varchar(64))', lower(pname));
END $$;
